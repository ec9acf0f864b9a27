/*
 * Converts bound values into display text for WPF bindings through the shared localization
 * service. A MenuLocalizationEntity is resolved by its plugin name and its keys. Its CountryFilter
 * is compared with the region reported by the localization support service, and that decides
 * whether the display text, the append text or both are shown. Any other value is used as a
 * resource key, with the converter parameter as the plugin name. Conversion is one-way.
 */
using System;
using System.Windows.Data;
using static WelbeLio.App.AppCore;
using WelbeLio.Plugins;
using WelbeLio.Utilities;
namespace WelbeLio.Localization
{
    public class LocalizationConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;

            var localization = ApplicationService.GetInstanceOf<ILocalizationService>();
            // With no CountryFilter, or no region support service, only the display text is shown.
            // Otherwise a matching region shows both texts, and a non-matching region chooses by
            // plugin name.
            if (value is MenuLocalizationEntity)
            {
                var entity = (MenuLocalizationEntity)value;
                if (!string.IsNullOrEmpty(entity.CountryFilter))
                {
                    var localizationSupport = ApplicationService.GetInstanceOf<ILocalizationSupport>();
                    if (localizationSupport != null)
                    {
                        if (entity.CountryFilter == localizationSupport.GetCurrentRegion())
                        {
                            // Example: filter "US", current region "US", DisplayKey A and
                            // AppendStringKey B return localized A followed directly by localized
                            // B, with no separator between them.
                            string displayValue = (string)localization.GetLocalizedResource(entity.PluginName, entity.DisplayKey) ??
                            string.Format("[{0}]", entity.DisplayKey);

                            string appendValue = (string)localization.GetLocalizedResource(entity.PluginName, entity.AppendStringKey) ??
                            string.Format("[{0}]", entity.AppendStringKey);

                            return displayValue + appendValue;
                        }
                        else
                        {
                            // Outside the filtered region, this plugin name shows only the append
                            // text.
                            if (entity.PluginName.Equals("PELVOVANSoftware"))
                            {
                                return localization.GetLocalizedResource(entity.PluginName, entity.AppendStringKey) ??
                            string.Format("[{0}]", entity.AppendStringKey);
                            }

                            if (entity.PluginName.Equals("Tools"))
                            {
                                VCCommonFunc commonFunc = new VCCommonFunc();
                                // For Tools, systems that pass the version check show the append
                                // text and all others show the display text.
                                if (commonFunc.IsWin10orLaterSystem())
                                {
                                    return localization.GetLocalizedResource(entity.PluginName, entity.AppendStringKey) ??
                                string.Format("[{0}]", entity.AppendStringKey);
                                }
                                else
                                {
                                    return localization.GetLocalizedResource(entity.PluginName, entity.DisplayKey) ??
                                string.Format("[{0}]", entity.DisplayKey);
                                }

                            }
                            return localization.GetLocalizedResource(entity.PluginName, entity.DisplayKey) ??
                            string.Format("[{0}]", entity.DisplayKey);
                        }
                    }
                    else
                    {
                        return localization.GetLocalizedResource(entity.PluginName, entity.DisplayKey) ??
                         string.Format("[{0}]", entity.DisplayKey);
                    }
                }
                return localization.GetLocalizedResource(entity.PluginName, entity.DisplayKey) ??
                    string.Format("[{0}]", entity.DisplayKey);
            }

            // The key is value.ToString(). A null parameter becomes an empty plugin name, which
            // the service maps to its default resource manager. A missing key comes back from the
            // service wrapped in brackets.
            return localization.GetLocalizedResource(parameter != null ? parameter.ToString() : string.Empty, value.ToString());

        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
