/*
 * Live plugin marker interface; it declares no members.
 */
namespace WelbeLio.Plugins
{
    public interface ILivePlugin
    {
    }
}
