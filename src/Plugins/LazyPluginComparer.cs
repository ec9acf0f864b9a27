/*
 * Treats two lazy plugin exports as equal when five metadata fields match. It reads only Metadata,
 * so no plugin instance is created.
 */
using System.Collections.Generic; 

namespace WelbeLio.Plugins
{ 
    public class LazyPluginComparer : IEqualityComparer<System.Lazy<IPlugin, IPluginMetadata>>
    { 

        public bool Equals(System.Lazy<IPlugin, IPluginMetadata> x, System.Lazy<IPlugin, IPluginMetadata> y) 
        {
            return x.Metadata.CategoryKey == y.Metadata.CategoryKey &&
                x.Metadata.DisplayNameKey == y.Metadata.DisplayNameKey &&
                x.Metadata.PluginType == y.Metadata.PluginType &&
                x.Metadata.PluginName == y.Metadata.PluginName &&
                x.Metadata.UIPriority == y.Metadata.UIPriority; 
        } 

        public int GetHashCode(System.Lazy<IPlugin, IPluginMetadata> obj) 
        {
            // Uses the same fields as Equals, so equal entries hash alike. CategoryKey, PluginType
            // and UIPriority are hashed without null checks, while the two name keys are mixed in
            // only when non-null.
            int hashCode = obj.Metadata.CategoryKey.GetHashCode() ^ obj.Metadata.PluginType.GetHashCode() ^ obj.Metadata.UIPriority.GetHashCode();
            if (obj.Metadata.DisplayNameKey != null)
            {
                hashCode = hashCode ^ obj.Metadata.DisplayNameKey.GetHashCode();
            }

            if (obj.Metadata.PluginName != null)
            {
                hashCode = hashCode ^ obj.Metadata.PluginName.GetHashCode();
            }
            
            return hashCode; 
        } 
    }
}
