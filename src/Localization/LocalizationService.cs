/*
 * Holds one ResourceManager per plugin name, plus a default manager stored under a reserved key.
 * It answers lookups by trying an ordered list of managers chosen by the process-wide
 * LocalizationScope. Managers are registered through AssignResourcesForPlugin, which raises
 * LocalizationLibraryAdded. Lookups use the culture set by SetUICulture, or the thread UI culture
 * while none is set. The scope must be assigned before lookups return anything, because an unset
 * scope yields no managers and every key comes back bracketed. One shared instance is exported as
 * ILocalizationService.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using WelbeLio.App;
using System.Linq;
using System.Resources;

namespace WelbeLio.Localization
{
    [Export(typeof(ILocalizationService))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LocalizationService : ILocalizationService
    {
        /// <summary>
        /// Key under which null and empty plugin names are both stored and looked up.
        /// </summary>
        private const string DEFAULT_RESOURCE_KEY = "MiteVelDefaultResourceManager";

        private readonly IDictionary<string, System.Resources.ResourceManager> _resources;

        private CultureInfo _cultureInfo;

        private LocalizationScope _localizationScope;

        /// <summary>
        /// Culture names queried by GetAllLocalizedResource; its result array uses the same order
        /// and length.
        /// </summary>
        private string[] AllLocalizedName = new string[] {"bg-BG", "cs-CZ", "de-DE", "el-GR", "en", "es", "fr", "hu-HU", "it-IT", "ja-JP", "ko-KR", "nl-NL",
        "pl-PL", "pt-BR", "ro-RO", "ru-RU", "sk-SK", "th-TH", "tr-TR", "zh-CN", "zh-TW" };



        public void AssignResourcesForPlugin(string pluginName, System.Resources.ResourceManager resources)
        {
            // The first registration for each name wins: a repeat is ignored and raises no event.
            // Null and empty names share the default key.
            if (_resources.ContainsKey(string.IsNullOrEmpty(pluginName) ? DEFAULT_RESOURCE_KEY : pluginName))
                return;
            _resources.Add(string.IsNullOrEmpty(pluginName) ? DEFAULT_RESOURCE_KEY : pluginName, resources);
            // The event carries the name as it was passed, which may be null or empty, rather than
            // the mapped key.
            if (LocalizationLibraryAdded != null)
                LocalizationLibraryAdded(this, new LocalizationCompositionEvent(pluginName));
        }

        private ResourceManager GetResourcesForPlugin(string pluginName)
        {
            string resourceName = GetResourceNameForPlugin(pluginName);

            // An unregistered name gives null. GetResources may keep that null in its list, and
            // lookups skip it.
            if (!_resources.ContainsKey(resourceName))
                return null;
            return _resources[resourceName];
        }

        private string GetResourceNameForPlugin(string pluginName)
        {
            if (string.IsNullOrEmpty(pluginName))
                return DEFAULT_RESOURCE_KEY;
            return pluginName;
        }

        /// <summary>
        /// Retrieves the localized resource
        /// </summary>
        /// <param name="pluginName">the plugin that owns the resource - can be null</param>
        /// <param name="resourceKey">the localization resource</param>
        /// <returns>A localized value if found or the resourceKey in brackets otherwise</returns>
        public object GetLocalizedResource(string pluginName, string resourceKey)
        {
            if (resourceKey == null)
                return string.Empty;
            var resources = GetResources(pluginName);

            // Managers are tried in scope order, and the first non-null object wins. GetObject
            // applies the ResourceManager's own culture fallback, and a null _cultureInfo means
            // the current UI culture is used.
            foreach (var resource in resources)
            {
                if (resource != null)
                {
                    var value = resource.GetObject(resourceKey, _cultureInfo);
                    
                    if (value != null)
                        return value;
                }
            }
            return string.Format("[{0}]", resourceKey);
        }

        public string[] GetAllLocalizedResource(string pluginName, string resourceKey)
        {
            // Returns one entry per name in AllLocalizedName, read from the first non-null manager
            // only. With no such manager every entry stays null, and a null key returns null
            // rather than an array. Each resource found must be a string, or the cast throws.
            string[] value = new string[AllLocalizedName.Length];
            int index = -1;
            if (resourceKey == null)
                return null;
            var resources = GetResources(pluginName);
            CultureInfo curLangCultureInfo;
            foreach (var resource in resources)
            {
                if (resource != null)
                {                   
                    foreach (string name in AllLocalizedName)
                    {
                        index++;
                        curLangCultureInfo = new CultureInfo(name);
                        value[index] = (string)resource.GetObject(resourceKey, curLangCultureInfo);
                    }
                    break;
                }
            }
            return value;
        }

        public TResourceType GetLocalizedResource<TResourceType>(string pluginName, string resourceKey)
            where TResourceType : class
        {
            // A resource of a non-matching type comes back as null. A missing key still yields the
            // bracketed string when TResourceType accepts a string.
            return this.GetLocalizedResource(pluginName, resourceKey) as TResourceType;
        }

        private IEnumerable<ResourceManager> GetResources(String pluginName)
        {

            List<ResourceManager> result = new List<ResourceManager>();
            ResourceManager pluginResources = GetResourcesForPlugin(pluginName);

            // Builds the search order. Example, LocalThenGlobal for plugin P: P's manager comes
            // first, then every other registered manager, the default one included, in dictionary
            // order. An Unknown scope adds nothing, so every lookup returns the bracketed key.
            switch (LocalizationScope)
            {
                case LocalizationScope.OnlyLocal:
                    result.Add(pluginResources);
                    break;
                case LocalizationScope.LocalThenDefault:
                    result.Add(pluginResources);
                    result.Add(GetResourcesForPlugin(DEFAULT_RESOURCE_KEY));
                    break;
                case LocalizationScope.LocalThenGlobal:
                    result.Add(pluginResources);
                    result.AddRange(this._resources.Where(m => m.Key != GetResourceNameForPlugin(pluginName)).Select(mgr => mgr.Value));
                    break;
                case LocalizationScope.DefaultThenLocal:
                    result.Add(GetResourcesForPlugin(DEFAULT_RESOURCE_KEY));
                    result.Add(pluginResources);
                    break;
                case LocalizationScope.DefaultThenGlobal:
                    result.Add(GetResourcesForPlugin(DEFAULT_RESOURCE_KEY));
                    result.AddRange(this._resources.Where(m => m.Key != DEFAULT_RESOURCE_KEY).Select(mgr => mgr.Value));

                    break;
            }

            return result.ToArray();
        }

        public void SetUICulture(CultureInfo cultureInfo)
        {
            // Maps any en, fr or es culture to its neutral form (en-GB becomes en), zh-CHS to
            // zh-CN and uk-UA to ru-RU. Any other culture is stored as given.
            if (cultureInfo.Name.StartsWith("en"))
                _cultureInfo = new CultureInfo("en");
            else if (cultureInfo.Name.StartsWith("fr"))
                _cultureInfo = new CultureInfo("fr");
            else if (cultureInfo.Name.StartsWith("es"))
                _cultureInfo = new CultureInfo("es");
            else if (cultureInfo.Name == "zh-CHS")
                _cultureInfo = new CultureInfo("zh-CN");
            else if (cultureInfo.Name == "uk-UA")
                _cultureInfo = new CultureInfo("ru-RU");
            else
                _cultureInfo = cultureInfo;
        }

        public string UICulture
        {
            get
            {
                // Reports the same mapping for the culture in use, reading the thread UI culture
                // while none has been set. Any other culture is returned by its ToString name.
                string cultureName = "en";
                CultureInfo culture = _cultureInfo ?? CultureInfo.CurrentUICulture;
                if (culture.Name.StartsWith("en"))
                    cultureName = "en";
                else if (culture.Name.StartsWith("fr"))
                    cultureName = "fr";
                else if (culture.Name.StartsWith("es"))
                    cultureName = "es";
                else if (culture.Name == "zh-CHS")
                    cultureName = "zh-CN";
                else if (culture.Name == "uk-UA")
                    cultureName = "ru-RU";
                else
                    cultureName = culture.ToString();

                return cultureName;
            }
        }

        public LocalizationScope LocalizationScope
        {
            get
            {
                return _localizationScope;
            }
            set
            {
                // Set-once: assignment succeeds only while the field still equals Unknown. Any
                // later assignment throws, even with the same value.
                if (_localizationScope == LocalizationScope.Unknown)
                {
                    _localizationScope = value;
                }
                else
                {
                    throw new ApplicationException("Localization scope is a process specific entity and can only be set once!");
                }
            }
        }
        private LocalizationService()
        {
            _resources = new Dictionary<string, System.Resources.ResourceManager>();

        }

        public event EventHandler<LocalizationCompositionEvent> LocalizationLibraryAdded;
    }
}
