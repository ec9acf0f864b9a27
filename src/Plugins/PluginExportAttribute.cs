/*
 * Marks a class as an MEF export of IPlugin and, because it is a metadata attribute, publishes its
 * category, display-name key, plugin type, name, UI priority, hub id, country filter and appended
 * key as export metadata. One constructor sets an explicit contract name, and the other uses the
 * default contract for the IPlugin type.
 */
using System;
using System.ComponentModel.Composition;

namespace WelbeLio.Plugins
{
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class PluginExportAttribute : ExportAttribute
    {
        public PluginExportAttribute(
            string exportName, string categoryKey, string displayNameKey, PluginType pluginType, string pluginName,
            int uiPriority, string hubId, string countryFilter = "", string appendedKey = "")
            : base(exportName, typeof(IPlugin))
        {
            CategoryKey = categoryKey;
            PluginType = pluginType;
            UIPriority = uiPriority;
            DisplayNameKey = displayNameKey;
            PluginName = pluginName;
            HubId = hubId;
            // When the caller omits them, the country filter and appended key arrive as empty
            // strings, not null.
            CountryFilter = countryFilter;
            AppendString = appendedKey;
        }

        public PluginExportAttribute(string categoryKey, string displayNameKey, PluginType pluginType,
            string pluginName, int uiPriority, string hubId, string countryFilter = "", string appendedKey = "")
            : base(typeof(IPlugin))
        {
            CategoryKey = categoryKey;
            PluginType = pluginType;
            UIPriority = uiPriority;
            DisplayNameKey = displayNameKey;
            PluginName = pluginName;
            HubId = hubId;
            CountryFilter = countryFilter;
            AppendString = appendedKey;
        }

        public string CountryFilter { get; set; }

        public string AppendString { get; set; }

        public string HubId { get; set; }

        public string CategoryKey { get; set; }

        [Obsolete]
        public PluginType PluginType { get; set; }

        public int UIPriority { get; set; }

        public string DisplayNameKey { get; set; }

        public string PluginName { get; set; }

        /// <summary>
        /// Produces "category - display name". For example, CategoryKey "A" and DisplayNameKey "B"
        /// give "A - B", and a null key shows as nothing between the separators.
        /// </summary>
        public override string ToString()
        {
            return String.Format("{0} - {1}", CategoryKey, DisplayNameKey);
        }
    }
}
