namespace WelbeLio.Plugins
{
    /// <summary>
    /// MEF metadata view over PluginExtensionExportAttribute.
    /// </summary>
    public interface IPluginExtensionMetadata
    {
        string TargetPluginName { get; }
        string TargetExtensionPoint { get; }
        int UIPriority { get; }
    }
}
