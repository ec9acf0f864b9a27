/*
 * Help menu item contract; it declares no members.
 */
namespace WelbeLio.HelpMenu
{
    public interface IHelpMenuItem
    {
    }
}
