/*
 * Returns lazily created extensions, each with its metadata, for a plugin's extension site.
 */
using System;

namespace WelbeLio.Plugins
{
    public interface IPluginExtensionManager
    {
        Lazy<IPluginExtension, IPluginExtensionMetadata>[] GetExtensions(string targetPluginName, string targetExtensionSite);
    }
}
