/*
 * Navigation manager contract; it declares no members.
 */
namespace WelbeLio.App
{
    public interface INavigationManager
    {
    }
}
