/*
 * Menu label data for LocalizationConverter: display and append keys, the owning plugin, and an
 * optional region filter that chooses which keys show.
 */
namespace WelbeLio.Plugins
{
    public class MenuLocalizationEntity
    {
        public string DisplayKey
        {
            get;
            set;
        }

        public string PluginName
        {
            get;
            set;
        }

        public string CountryFilter
        {
            get;
            set;
        }

        public string AppendStringKey
        {
            get;
            set;
        }
    }
}
