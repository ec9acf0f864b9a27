/*
 * Event arguments carrying the ordered tray item array that TrayIconManager passes with
 * MenuChanged.
 */
using System;

namespace WelbeLio.Plugins
{
    public class TrayMenuItemCollection : EventArgs
    {
        public TrayMenuItemCollection(TrayMenuItem[] menuItems)
        {
            MenuItems = menuItems;
        }

        public TrayMenuItem[] MenuItems { get; private set; }
    }
}
