/*
 * Base for bindable types: a subclass passes the changed property's name to OnPropertyChanged to
 * raise PropertyChanged, and nothing happens when there are no subscribers.
 */
using System.ComponentModel;

namespace WelbeLio.BaseClasses
{
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
