/*
 * Shared filter state for a plugin view: a title, the current item, an item list, a button command
 * and a button state. Every setter, and every change to the contents of the item list, publishes
 * the whole object through CrossModuleCommunication<PlugInFilter>. Subscribers therefore get this
 * same instance each time and read whichever values they need.
 */
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using WelbeLio.App;
using WelbeLio.BaseClasses;
namespace WelbeLio
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export]
    public class PlugInFilter : IPlugInFilter, ICrossModuleEvent
    {
        private string _title;
        private FilterItem _currentItem;
        private ObservableCollection<FilterItem> _filterItemList;
        private DelegateCommand _buttonCommand;
        private bool _buttonState;

        public string PluginTitle
        {
            get { return _title; }
            set
            {
                _title = value;
                CrossModuleCommunication<PlugInFilter>.Publish(this);
            }
        }

        public FilterItem CurrentItem
        {
            get { return _currentItem; }
            set
            {
                _currentItem = value;
                CrossModuleCommunication<PlugInFilter>.Publish(this);
            }
        }

        public ObservableCollection<FilterItem> FilterItemList
        {
            get { return _filterItemList; }
            set
            {
                // The new list is subscribed only when a previous list existed, and the old list
                // is unsubscribed so its changes stop publishing.
                if (_filterItemList != null)
                {
                    _filterItemList.CollectionChanged -= CollectionChanged;
                    if (value != null) value.CollectionChanged += CollectionChanged;
                }
                _filterItemList = value;
                CrossModuleCommunication<PlugInFilter>.Publish(this);
            }
        }

        public DelegateCommand ButtonCommandHandler
        {
            get { return _buttonCommand; }
            set {
                _buttonCommand = value;
                CrossModuleCommunication<PlugInFilter>.Publish(this);
            }
        }

        public bool ButtonState
        {
            get { return _buttonState; }
            set {
                _buttonState = value;
                CrossModuleCommunication<PlugInFilter>.Publish(this);
            }
        }

        public PlugInFilter()
        {            
            // With no prior list, the setter neither unsubscribes nor subscribes, so the next line
            // attaches the handler. The setter's publish still happens here, during construction.
            FilterItemList = new ObservableCollection<FilterItem>();
            FilterItemList.CollectionChanged += CollectionChanged;
        }

        private void CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            CrossModuleCommunication<PlugInFilter>.Publish(this);
        }


        /// <summary>
        /// Plain auto property; setting it does not publish.
        /// </summary>
        public string EventTarget {get;set;}
    }
}
