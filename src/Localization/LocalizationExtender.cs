/*
 * Markup extension that resolves a resource key once, when the XAML is loaded, through the shared
 * localization service, and falls back to the key in brackets. ResourceKey is required, and a null
 * PluginName selects the default resource manager.
 */
using System;
using static WelbeLio.App.AppCore;
using WelbeLio.Plugins;
namespace WelbeLio.Localization
{
    public class LocalizationExtender : System.Windows.Markup.MarkupExtension
    {
        public string ResourceKey
        {
            get;
            set;
        }

        public string PluginName
        {
            get;
            set;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {

            if (string.IsNullOrEmpty(ResourceKey))
            {
                throw new Exception("ResourceKey must be provided");
            }

            var localization = ApplicationService.GetInstanceOf<ILocalizationService>();

            object displayValue = localization.GetLocalizedResource(PluginName, ResourceKey) ??
            string.Format("[{0}]", ResourceKey);
            return displayValue;
        }
    }
}
