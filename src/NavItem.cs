/*
 * Describes one navigation entry: its title, parent entry, parent and own plugin exports, a
 * resolved plugin instance and a requested shell size state. The constructor sets the title to
 * empty and the parent and plugin references to null.
 */
using System;
using WelbeLio.BaseClasses;
using WelbeLio.Plugins;

namespace WelbeLio
{
    public class NavItem
    {
        private bool _isRoot;

        public NavItem()
        {
            ViewTitle = "";
            Parent = null;
            ParentPlugin = null;
            Plugin = null;
            PluginValue = null;
        }

        public string ViewTitle { get; set; }

        public NavItem Parent { get; set; }

        public Lazy<IPlugin, IPluginMetadata> ParentPlugin { get; set; }

        public bool IsRoot
        {
            get
            {
                // Recomputed on every read, so an entry is root exactly when ParentPlugin is null,
                // and a value given to the setter is replaced by the next read.
                _isRoot = (null == ParentPlugin);

                return _isRoot;
            }
            set
            {
                _isRoot = value;
            }
        }

        public Lazy<IPlugin, IPluginMetadata> Plugin { get; set; }

        public IPlugin PluginValue { get; set; }

        public ShellState RequestedSize { get; set; }
    }
}
