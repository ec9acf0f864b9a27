/*
 * Holds a replaceable, observable list of NavItem objects and tells listeners through
 * PropertyChanged when the whole list is swapped.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace WelbeLio
{
    class NavItemService : INotifyPropertyChanged
    {
        public ObservableCollection<NavItem> NavItemList
        {
            get { return _navItemList; }
            set
            {
                _navItemList = value;
                // The event fires on every assignment, even when the same instance is assigned
                // again; changes to items inside the list are reported by the collection itself.
                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("NavItemList"));
                }
            }
        }
        /// <summary>
        /// Starts as an empty collection, so readers never get null before the first assignment.
        /// </summary>
        ObservableCollection<NavItem> _navItemList = new ObservableCollection<NavItem>();


        #region INotifyPropertyChanged メンバ
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string PropertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(PropertyName));
        }
        #endregion
    }
}
