namespace WelbeLio.Plugins
{
    /// <summary>
    /// MEF metadata view over PluginExportAttribute.
    /// </summary>
    public interface IPluginMetadata
    {
        string CategoryKey { get; }
        string DisplayNameKey { get; }
        PluginType PluginType { get; }
        string PluginName { get; }
        int UIPriority { get; }
    }
}
