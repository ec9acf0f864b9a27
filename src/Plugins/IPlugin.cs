/*
 * Plugin marker interface; it declares no members.
 */
namespace WelbeLio.Plugins
{
    public interface IPlugin
    {
    }
}
