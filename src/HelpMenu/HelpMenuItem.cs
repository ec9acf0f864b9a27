/*
 * Holds the plug-in name of a help-menu item for the toolkit's own use.
 */
using System.ComponentModel.Composition;

namespace WelbeLio.HelpMenu
{
    /// <summary>
    /// Objec used internally bu CTK for items currently available.
    /// </summary>
    public class HelpMenuItem
    {
        public string PluginName { get; set; }
    }
}
