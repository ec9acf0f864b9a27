/*
 * Marks a class as an MEF export of IPluginExtension and publishes, as metadata, the plugin and
 * extension point it targets, its own name, its title and description keys and a UI priority. Only
 * the default contract for the type is used.
 */
using System;
using System.ComponentModel.Composition;

namespace WelbeLio.Plugins
{
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class PluginExtensionExportAttribute : ExportAttribute
    {
        public PluginExtensionExportAttribute(
            string targetPluginName, string targetExtensionPoint, string pluginName, string titleKey, string descriptionKey, int uiPriority)
            : base(typeof(IPluginExtension))
        {
            TargetPluginName = targetPluginName;
            TargetExtensionPoint = targetExtensionPoint;
            PluginName = pluginName;
            TitleKey = titleKey;
            DescriptionKey = descriptionKey;
            UIPriority = uiPriority;
        }

        public string TargetPluginName { get; set; }

        public string TargetExtensionPoint { get; set; }

        public string PluginName { get; set; }

        public string TitleKey { get; set; }

        public string DescriptionKey { get; set; }

        public int UIPriority { get; set; }

        public override string ToString()
        {
            // Joins four of the values with " - ", leaving out DescriptionKey and UIPriority.
            return String.Format("{0} - {1} - {2} - {3}", TargetPluginName, TargetExtensionPoint, PluginName, TitleKey);
        }
    }
}
