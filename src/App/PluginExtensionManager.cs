/*
 * Returns the MEF-imported plugin extensions aimed at a given plugin and extension point, ordered
 * by UI priority.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using WelbeLio.Plugins;

namespace WelbeLio.App
{
    internal class PluginExtensionFilter : IComparable<PluginExtensionFilter>
    {
        public string TargetPluginName { get; set; }
        public string TargetExtensionPoint { get; set; }

        public int CompareTo(PluginExtensionFilter other)
        {
            // Only tests whether both target fields are equal. It returns 0 when they are and 1
            // otherwise, never a negative value, so it gives no consistent ordering.
            if (this.TargetPluginName == other.TargetPluginName && this.TargetExtensionPoint == other.TargetExtensionPoint)
            {
                return 0;
            }
            return 1;
        }
    }

    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(IPluginExtensionManager))]
    public class PluginExtensionManager : IPluginExtensionManager
    {
        [ImportMany(AllowRecomposition = true)]
        private IEnumerable<Lazy<IPluginExtension, IPluginExtensionMetadata>> _extensions;

        public System.Lazy<IPluginExtension, IPluginExtensionMetadata>[] GetExtensions(string targetPluginName, string targetExtensionSite)
        {
            // Names are compared with ordinal ==. OrderBy is stable, so extensions with equal
            // UIPriority keep their import order. Only metadata is read, so no extension instance
            // is created here.
            return _extensions
                .Where(e => e.Metadata.TargetPluginName == targetPluginName && e.Metadata.TargetExtensionPoint == targetExtensionSite)
                  .OrderBy(e => e.Metadata.UIPriority)
                  .ToArray();
        }
    }
}
