/*
 * Plugin kind enumeration; it declares no named members.
 */
namespace WelbeLio.Plugins
{
    public enum PluginType
    {
    }
}
