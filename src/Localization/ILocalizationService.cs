/*
 * Per-plugin localized resources: a plugin's ResourceManager is registered under its name, values
 * are fetched by plugin and key (as an object, a typed value or a string array), and
 * LocalizationScope picks among lookup orders such as LocalThenDefault.
 */
using System;
using System.Globalization;
using System.Resources;

namespace WelbeLio.Localization
{
    public interface ILocalizationService
    {
        void AssignResourcesForPlugin(string pluginName, ResourceManager resources);
        object GetLocalizedResource(string pluginName, string resourceKey);
        TResourceType GetLocalizedResource<TResourceType>(string pluginName, string resourceKey) where TResourceType : class;
        string[] GetAllLocalizedResource(string pluginName, string resourceKey);
        void SetUICulture(CultureInfo cultureInfo);
        string UICulture { get; }
        LocalizationScope LocalizationScope { get; set; }
        event EventHandler<LocalizationCompositionEvent> LocalizationLibraryAdded;
    }
}
