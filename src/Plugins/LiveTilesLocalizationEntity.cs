/*
 * Pairs a resource key with the plugin name whose resources should resolve it.
 */
namespace WelbeLio.Plugins
{
    public class LiveTilesLocalizationEntity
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
    }
}
