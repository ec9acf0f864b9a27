/*
 * Wraps one lazily exported hub item for data binding. Its title and description become
 * MenuLocalizationEntity values resolved by LocalizationConverter, and navigation is exposed as a
 * command. Reading value.Value in the constructor creates the exported part immediately. When the
 * item raises TextChange, both entities are replaced with the new keys, and change notifications
 * make bound text convert again.
 */
using System.Windows;
using System.Windows.Input;
using WelbeLio.BaseClasses;
using WelbeLio.StateManager;

namespace WelbeLio.Plugins
{
    public class HubItem : ObservableObject
    {
        public HubItem(System.Lazy<IHubItem, IHubItemMetadata> value)
        {
            // No CountryFilter is set, so the converter resolves only DisplayKey under the
            // metadata's plugin name.
            Title = new MenuLocalizationEntity
            {
                DisplayKey = value.Metadata.TitleKey,
                PluginName = value.Metadata.PluginName
            };
            Description = new MenuLocalizationEntity
            {
                DisplayKey = value.Metadata.DescriptionKey,
                PluginName = value.Metadata.PluginName
            };
            Entity = value.Value;
            Metadata = value.Metadata;
            NavigateCommand = new DelegateCommand(Entity.NavigateToContent, LockType.None);
            Entity.TextChange += OnTextChange;
        }

        public MenuLocalizationEntity Title { get; private set; }
        public MenuLocalizationEntity Description { get; private set; }
        public UIElement Visual
        {
            get
            {
                // Asked of the entity on every read; nothing is cached here.
                return Entity.GetHubItemVisual();
            }
        }
        public IHubItem Entity { get; private set; }
        public IHubItemMetadata Metadata { get; private set; }
        public ICommand NavigateCommand { get; private set; }

        public void Initialize()
        {
            Entity.Initialize();
        }

        private void OnTextChange(object sender, HubItemTextEventArgs e)
        {
            Title = new MenuLocalizationEntity
            {
                DisplayKey = e.TitleKey,
                PluginName = Metadata.PluginName
            };
            Description = new MenuLocalizationEntity
            {
                DisplayKey = e.DescriptionKey,
                PluginName = Metadata.PluginName
            };

            OnPropertyChanged("Title");
            OnPropertyChanged("Description");
        }
    }
}
