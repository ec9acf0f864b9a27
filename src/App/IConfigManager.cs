/*
 * Per-plugin string settings; GetConfig returns defaultValue, which is null unless given, for
 * names that were never set.
 */
namespace WelbeLio.App
{
    public interface IConfigManager
    {
        void SetConfig(string pluginName, string configName, string configValue);
        string GetConfig(string pluginName, string configName, string defaultValue = null);
    }
}
