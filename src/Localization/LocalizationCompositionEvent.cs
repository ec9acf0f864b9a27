/*
 * Event data that carries the name of the plug-in whose localization was composed.
 */
using System;

namespace WelbeLio.Localization
{
    /// <summary>
    /// Composite Event OnLocalizationComponsed.
    /// </summary>
    public class LocalizationCompositionEvent : EventArgs
    {
        /// <summary>
        /// Ctor passing Plugin name.
        /// </summary>
        /// <param name="pluginName">The Plugin Name</param>
        public LocalizationCompositionEvent(string pluginName)
        {
            // The name is set once here and is read-only afterwards.
            this.PluginName = pluginName;
        }
        /// <summary>
        /// The Plugin Name.
        /// </summary>
        public string PluginName { get; private set; }
    }
}
