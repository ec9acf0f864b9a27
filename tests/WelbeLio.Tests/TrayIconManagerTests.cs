/*
 * Checks TrayIconManager's static menu, where each add or remove raises MenuChanged with the full
 * current item array sorted by descending Sequence.
 */
using System.Linq;
using WelbeLio.Plugins;
using Xunit;

namespace WelbeLio.Tests
{
    public class TrayIconManagerTests
    {
        [Fact]
        public void MenuChangesAreReportedHighestSequenceFirst()
        {
            TrayMenuItem[] menu = null;
            System.EventHandler<TrayMenuItemCollection> handler = (s, e) => menu = e.MenuItems;
            TrayIconManager.MenuChanged += handler;
            try
            {
                TrayIconManager.AddMenuItem(this, new TrayMenuItem(1, "Open", null));
                TrayIconManager.AddMenuItem(this, new TrayMenuItem(3, "Exit", null));
                // Items with the same text but different sequences are both kept.
                TrayIconManager.AddMenuItem(this, new TrayMenuItem(2, "Open", null));
                Assert.Equal(new[] { 3, 2, 1 }, menu.Select(m => m.Sequence));

                // Removal matches both sequence and text, so (2, "Exit") matches nothing and
                // leaves three items.
                TrayIconManager.RemoveMenuItem(this, new TrayMenuItem(2, "Exit", null));
                Assert.Equal(3, menu.Length);

                TrayIconManager.RemoveMenuItem(this, new TrayMenuItem(3, "Exit", null));
                TrayIconManager.RemoveMenuItem(this, new TrayMenuItem(1, "Open", null));
                TrayIconManager.RemoveMenuItem(this, new TrayMenuItem(2, "Open", null));
                Assert.Empty(menu);
            }
            finally
            {
                // The event is static, so the handler is detached to keep later tests from writing
                // into this closure.
                TrayIconManager.MenuChanged -= handler;
            }
        }
    }
}
