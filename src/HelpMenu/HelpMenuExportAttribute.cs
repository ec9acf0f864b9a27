/*
 * Carries the metadata for a help-menu plug-in class exported to MEF as IHelpMenuItem. MEF exposes
 * the four properties to importers as metadata, read by property name, without creating the part:
 * plug-in name, display name key, display priority and whether the item needs validation first.
 * Only one instance is allowed per class.
 */
using System;
using System.ComponentModel.Composition;

namespace WelbeLio.HelpMenu
{
    /// <summary>
    /// Metadata that CTK uses for Help Menu items export.
    /// </summary>
    [MetadataAttribute, AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class HelpMenuExportAttribute : ExportAttribute
    {
        /// <summary>
        /// Ctor
        /// </summary>
        /// <param name="pluginName">Plugin Name</param>
        /// <param name="displayNameKey">Name for display</param>
        /// <param name="uiPriority">Int (stating order) for this item display in the HelpMenu</param>
        /// <param name="mustValidate">Set to true if the item has to be validated before becoming available</param>
        public HelpMenuExportAttribute(string pluginName, string displayNameKey, int uiPriority, bool mustValidate = false)
            : base(typeof(IHelpMenuItem))
        {
            // The base call fixes the contract to IHelpMenuItem; these values become the export's
            // metadata, with MustValidate defaulting to false.
            this.PluginName = pluginName;
            this.DisplayNameKey = displayNameKey;
            this.UIPriority = uiPriority;
            this.MustValidate = mustValidate;
        }
        /// <summary>
        /// Gets/Sets if item should be validated before becoming available
        /// </summary>
        public bool MustValidate { get; set; }
        /// <summary>
        /// Gets/Sets int for this item priority as it is displayed in the HelpMenu
        /// </summary>
        public int UIPriority { get; set; }
        /// <summary>
        /// Gets/Sets name for display
        /// </summary>
        public string DisplayNameKey { get; set; }
        /// <summary>
        /// Gets/Sets plugin name
        /// </summary>
        public string PluginName { get; set; }
        /// <summary>
        /// Helper function to override
        /// </summary>
        /// <returns>Name for display</returns>
        public override string ToString()
        {
            // The text shows DisplayNameKey under the label DisplayName.
            return string.Format("PluginName = {0}, DisplayName = {1}, Priority = {2}, MustValidate = {3}",
                this.PluginName, this.DisplayNameKey, this.UIPriority, this.MustValidate);
        }
    }
}
