namespace WelbeLio.Plugins
{
    /// <summary>
    /// MEF metadata view over HubItemExportAttribute.
    /// </summary>
    public interface IHubItemMetadata
    {
        string TitleKey { get; }
        string DescriptionKey { get; }
        string PluginName { get; }
    }
}
