/*
 * Exports a class as IHubItem. Through MetadataAttribute its public properties become metadata,
 * which HubItem reads via IHubItemMetadata.
 */
using System;
using System.ComponentModel.Composition;

namespace WelbeLio.Plugins
{
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class HubItemExportAttribute : ExportAttribute
    {
        public HubItemExportAttribute(string hubId, string titleKey, string descriptionKey, string pluginName, int uiPriority)
            : base(typeof(IHubItem))
        {
            HubId = hubId;
            TitleKey = titleKey;
            DescriptionKey = descriptionKey;
            PluginName = pluginName;
            UIPriority = uiPriority;
        }

        public string TitleKey { get; set; }
        public string DescriptionKey { get; set; }
        public string PluginName { get; set; }
        public int UIPriority { get; set; }
        public string HubId { get; set; }

        /// <summary>
        /// Not set by the constructor; these stay null unless given as named arguments.
        /// </summary>
        public string AlternateTitleKey { get; set; }
        public string AlternateDescriptionKey { get; set; }


        public override string ToString()
        {
            // Example: plugin P, hub H, priority 3 and keys T and D give "P(H:3):T - D".
            return string.Format("{0}({4}:{3}):{1} - {2}", PluginName, TitleKey, DescriptionKey, UIPriority, HubId);
        }
    }
}
