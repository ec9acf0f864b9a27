/*
 * Keeps one process-wide list of tray menu items. After every add or remove it raises MenuChanged
 * with a fresh array of the items, ordered by Sequence with the highest first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace WelbeLio.Plugins
{
    public class TrayIconManager
    {
        private static readonly List<TrayMenuItem> MenuItems = new List<TrayMenuItem>();

        public static event EventHandler<TrayMenuItemCollection> MenuChanged;

        public static void AddMenuItem(object sender, TrayMenuItem trayMenuItem)
        {
            // No duplicate check is made, so the same item or an equal one can appear twice.
            MenuItems.Add(trayMenuItem);

            if (MenuChanged != null)
                MenuChanged(sender, new TrayMenuItemCollection(MenuItems.OrderByDescending(m => m.Sequence).ToArray()));
        }

        public static void RemoveMenuItem(object sender, TrayMenuItem trayMenuItem)
        {
            // Items are matched by Sequence and Text, not by reference, so only the first stored
            // match is removed. The event is raised even when nothing matched.
            TrayMenuItem storedItem = MenuItems.Where(i => (i.Sequence == trayMenuItem.Sequence) && (i.Text == trayMenuItem.Text)).FirstOrDefault();
            if (storedItem != null)
                MenuItems.Remove(storedItem);

            if (MenuChanged != null)
                MenuChanged(sender, new TrayMenuItemCollection(MenuItems.OrderByDescending(m => m.Sequence).ToArray()));
        }
    }
}
