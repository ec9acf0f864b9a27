/*
 * Works out, during construction, which folder under the application's langregion directory holds
 * the UI resources, and exposes the result through getters. The region comes from a machine-wide
 * registry value. The language candidates come from the user's preferred UI languages and then the
 * system's, both obtained through Kernel32. Each candidate is tested against the region's folder
 * using exact, region-specific and primary-language matching. When nothing matches, the region's
 * default language folder is used if it exists, and otherwise Default\en-US. The getters only
 * return fields set here, so the paths stay as computed at construction.
 */
using System;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Text;
using Microsoft.Win32;
using WelbeLio.Localization;
namespace WelbeLio.Localization
{
    [Export(typeof(ILocalizationSupport))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LocalizationSupport : ILocalizationSupport
    {
        /// <summary>
        /// Holds the langregion root until the constructor finishes matching, then the chosen
        /// culture folder. FindMuiResInCurrentRegion reads it as the root, so it must not change
        /// before the matching loops end.
        /// </summary>
        private string _langPath = "";
        private string _currentCulture = "";
        private string _cultureFolder = "";
        private string _regionFolder = "";
        private string _defaultLangPath = "";
        private string _curRegionDefLangPath = "";
        private string _curRegionName = "";
        /// <summary>
        /// Flag that asks the preferred-language APIs for culture names such as en-US rather than
        /// numeric identifiers.
        /// </summary>
        private const UInt32 MUI_LANGUAGE_NAME = 8;
        private const string REGISTRY_KEY_NAME_GEO = @"Control Panel\International\Geo";
        /// <summary>
        /// Registry key under HKEY_LOCAL_MACHINE that holds the region code values read by
        /// GetRegionEnumValue.
        /// </summary>
        private const string VLU_REG_PATH = @"software\Sony Corporation\Shared Info";
        private const string VLU_REG_KEY = "dwLocation";
        private const string VLU_CN_REG_KEY = "subdwLocation";

        /// <summary>
        /// The wrappers call both imports twice. The first call, with no buffer, reports the
        /// language count and the buffer length in characters. The second call fills the buffer
        /// with a NUL-separated list.
        /// </summary>
        [DllImport("Kernel32.dll", CharSet = CharSet.Unicode)]
        static extern bool GetUserPreferredUILanguages(UInt32 dwFlags,
                                                       ref UInt32 pulNumLanguages,
                                                       string pwszLanguagesBuffer,
                                                       ref UInt32 pcchLanguagesBuffer);

        [DllImport("Kernel32.dll", CharSet = CharSet.Unicode)]
        static extern bool GetSystemPreferredUILanguages(uint dwFlags,
                                                         ref UInt32 pulNumLanguages,
                                                         string pwszLanguagesBuffer,
                                                         ref UInt32 pcchLanguagesBuffer);

        public LocalizationSupport()
        {
            bool CultureMatching = false; //抓時是否有抓到對應(RegionFolder下有符合languageFolder)
            // An unknown or unsupported region gives the folder name Default and the default
            // language en-US.
            _curRegionName = GetRegionName(GetRegionEnumValue()); //get current Region name like "US/AP/EU"
            string CurRegionDefLang = GetRegionDefaultLang(GetRegionEnumValue());

            //_langPath: get lang root path = <application base directory>\langregion
            _langPath = AppDomain.CurrentDomain.BaseDirectory + "langregion" + "\\";
            //_defaultLangPath: get "Default\\en-US" path, the default folder we use to display if can't get any localization resource
            _defaultLangPath = _langPath + "Default" + "\\" + "en-US";
            //_curRegionDefLangPath: get current Region' default language folder path
            _curRegionDefLangPath = _langPath + _curRegionName + "\\" + CurRegionDefLang;

            _currentCulture = CultureInfo.CurrentUICulture.ToString();

            // When the user's GeoID equals "39", _currentCulture becomes en-CA. This matches the
            // en-US to en-CA swap in FindMuiResInCurrentRegion.
            if (GetGeoID() == "39")
            {
                _currentCulture = "en-CA";
            }

            string prefLangName = GetUserPreferredUILanguages();
            // The list ends in extra NULs, so Split produces empty entries, which the loop skips.
            // A failed call returns an empty string, which yields no candidates.
            string[] prefLanguages = prefLangName.Split('\x0000');//to parse string to string[]
            string MatchedResourceLang = string.Empty;//the matched language folder in current Region
            // Built from the root now, because _langPath still holds the root here and is replaced
            // only after matching.
            StringBuilder sbPath = new StringBuilder(_langPath);

            //ex:match zh-TC to \zh-TW
            foreach (string strCultureInfo in prefLanguages)
            {

                if (!string.IsNullOrEmpty(strCultureInfo))
                {
                    if (FindMuiResInCurrentRegion(_curRegionName, strCultureInfo, ref MatchedResourceLang) == true)
                    {
                        CultureMatching = true;
                        break;
                    }
                }
            }

            // The system's preferred languages are tried only when none of the user's languages
            // matched a folder.
            if (!CultureMatching)
            {
                //get all UI lang list installed in system
                string sysPreLangName = GetSystemPreferredUILanguages();
                prefLanguages = sysPreLangName.Split('\x0000');
                foreach (string strCultureInfo in prefLanguages)
                {
                    if (!string.IsNullOrEmpty(strCultureInfo))
                    {
                        if (FindMuiResInCurrentRegion(_curRegionName, strCultureInfo, ref MatchedResourceLang) == true)
                        {
                            CultureMatching = true;
                            break;
                        }
                    }
                }
            }

            //set cultureFolder & regionFolder
            if (CultureMatching)
            {
                // Example: region US with matched fr-FR gives _langPath
                // <base>\langregion\US\fr-FR, _cultureFolder fr-FR and _regionFolder US\fr-FR.
                _langPath = sbPath.Append(_curRegionName).Append(@"\").Append(MatchedResourceLang).ToString();
                _cultureFolder = MatchedResourceLang;
                _regionFolder = _curRegionName + "\\" + MatchedResourceLang;
            }
            else if (Directory.Exists(_curRegionDefLangPath))
            {
                // No language matched, so the region's default language folder is used, but only
                // if it exists on disk.
                _langPath = _curRegionDefLangPath;
                _cultureFolder = CurRegionDefLang;
                _regionFolder = _curRegionName + "\\" + CurRegionDefLang;
                CultureMatching = true;
            }

            if (!CultureMatching)
            {
                // Last resort: Default\en-US is used whether or not it exists, and
                // _curRegionDefLangPath is also pointed there.
                _langPath = _defaultLangPath;
                _cultureFolder = "en-US";
                _regionFolder = "Default\\en-US";
                _curRegionDefLangPath = _defaultLangPath;
                CultureMatching = true;
            }
        }

        public string GetCurrentCultureName()
        {
            // Returns the chosen folder name, for example fr-FR, not the thread culture.
            return _cultureFolder;
        }

        public string GetLangPath()
        {
            return this._langPath;
        }

        public string GetRegionFolder()
        {
            // Region-relative path such as US\fr-FR or Default\en-US.
            return _regionFolder;
        }

        public string GetRegionName(RegionEnum currentRegion)
        {
            // Unknown and any unlisted region map to Default, the same name used for the fallback
            // folder.
            string regionName = "Default";

            if (RegionEnum.Region_ASIA == currentRegion)
            {
                regionName = "AP";
            }
            else if (RegionEnum.Region_EU == currentRegion)
            {
                regionName = "EU";
            }
            else if (RegionEnum.Region_US == currentRegion)
            {
                regionName = "US";
            }
            else if (RegionEnum.Region_CN == currentRegion)
            {
                regionName = "CN";
            }
            else if (RegionEnum.Region_JP == currentRegion)
            {
                regionName = "JP";
            }
            return regionName;
        }

        private string GetRegionDefaultLang(RegionEnum currentRegion)
        {
            // EU defaults to en-GB, CN to zh-CN and JP to ja-JP. ASIA, US and unknown regions
            // default to en-US.
            string DefaultLang = "en-US";

            if (RegionEnum.Region_ASIA == currentRegion)
            {
                DefaultLang = "en-US";
            }
            else if (RegionEnum.Region_EU == currentRegion)
            {
                DefaultLang = "en-GB";
            }
            else if (RegionEnum.Region_US == currentRegion)
            {
                DefaultLang = "en-US";
            }
            else if (RegionEnum.Region_CN == currentRegion)
            {
                DefaultLang = "zh-CN";
            }
            else if (RegionEnum.Region_JP == currentRegion)
            {
                DefaultLang = "ja-JP";
            }
            return DefaultLang;
        }

        public string GetCurrentRegion()
        {
            // Returns one of AP, EU, US, CN, JP or Default. LocalizationConverter compares a menu
            // entry's CountryFilter against this value.
            return this._curRegionName;
        }

        public RegionEnum GetRegionEnumValue()
        {

            // Starts as Unknown. If the key is missing or any read throws, the catch keeps
            // whatever has been assigned so far and that value is returned.
            RegionEnum region = RegionEnum.Region_Unknown;
            RegionEnum region_cn = RegionEnum.Region_Unknown;

            RegistryKey rkey = null;
            try
            {
                rkey = Registry.LocalMachine.OpenSubKey(VLU_REG_PATH, false);
                if (rkey != null)
                {
                    // GetValueKind throws when the value is absent, and the catch then returns
                    // Unknown. The sub value is checked by name first, so its absence does not
                    // abort the read.
                    RegistryValueKind vluKind = rkey.GetValueKind(VLU_REG_KEY);
                    // Only integer registry kinds are accepted; a string-typed value leaves the
                    // region Unknown.
                    if (vluKind == RegistryValueKind.DWord || vluKind == RegistryValueKind.QWord)
                    {
                        object vlu = rkey.GetValue(VLU_REG_KEY);
                        if (vlu != null)
                        {
                            region = (RegionEnum)(Convert.ToInt32(vlu));
                        }
                    }


                    RegistryValueKind vlu_cnKind = rkey.GetValueNames().Contains(VLU_CN_REG_KEY) ? rkey.GetValueKind(VLU_CN_REG_KEY) : RegistryValueKind.Unknown;
                    if (vlu_cnKind == RegistryValueKind.DWord || vlu_cnKind == RegistryValueKind.QWord)
                    {
                        object vlu_cn = rkey.GetValue(VLU_CN_REG_KEY);
                        if (vlu_cn != null)
                        {
                            region_cn = (RegionEnum)(Convert.ToInt32(vlu_cn));
                        }
                    }

                    // From the main value only the Unknown, ASIA, EU, JP and US codes are kept.
                    // Anything else, including the CN code, becomes Unknown.
                    switch (region)
                    {
                        case RegionEnum.Region_Unknown: break;
                        case RegionEnum.Region_ASIA: break;
                        case RegionEnum.Region_EU: break;
                        case RegionEnum.Region_JP: break;
                        case RegionEnum.Region_US: break;
                        default: region = RegionEnum.Region_Unknown; break;
                    }

                    // CN can be reached only through the sub value, and when present it overrides
                    // the main region.
                    if (region_cn == RegionEnum.Region_CN)
                    {
                        region = region_cn;
                    }
                }
            }
            catch
            { }
            finally
            {
                if (rkey != null)
                    rkey.Close();
            }
            return region;
        }

        private string GetUserPreferredUILanguages()
        {
            UInt32 ulNumberOfLanguage = 0;
            UInt32 cBufferLength = 0;
            string langList = null;
            // Get the required buffer size and number of languages
            if (GetUserPreferredUILanguages(MUI_LANGUAGE_NAME, ref ulNumberOfLanguage, langList, ref cBufferLength))
            {

                // The first call stored the required length in cBufferLength. A string of that
                // many NUL characters is passed as the buffer for the second call.
                char[] szList = new char[cBufferLength];
                langList = new string(szList);
                // Get a double-null terminated list of languages in the szList buffer.

                if (!GetUserPreferredUILanguages(MUI_LANGUAGE_NAME, ref ulNumberOfLanguage, langList, ref cBufferLength))
                {
                    // A failure at either step gives an empty string, which callers split into no
                    // usable names.
                    langList = string.Empty;

                }
            }
            else
            {
                langList = string.Empty;
            }
            return langList;
        }

        //取得機器的GeoID
        private string GetGeoID()
        {
            // Default to return empty string
            string GeoID = String.Empty;

            try
            {
                // Reads the current user's Nation value under the Geo key. Any failure, including
                // a missing key, returns the empty string, and a missing Nation value gives null.
                RegistryKey regKeyRes = Registry.CurrentUser.OpenSubKey(REGISTRY_KEY_NAME_GEO);

                if (regKeyRes != null)
                {
                    GeoID = (string)regKeyRes.GetValue("Nation");
                }

                regKeyRes.Close();
            }
            catch
            {
            }

            return GeoID;
        }

        private bool FindMuiResInCurrentRegion(string regionName, string LangName, ref string matchedLangName)
        {
            bool foundLangFolder = false;

            StringBuilder builder = new StringBuilder(this._langPath);
            // Region folder path ending in a backslash. The builder keeps this prefix, and the
            // language is appended to it for the exact check.
            string curRegionPath = builder.Append(regionName).Append(@"\").ToString();

            if (!string.IsNullOrEmpty(curRegionPath) && Directory.Exists(curRegionPath))
            {
                string geoId = GetGeoID();
                // When the GeoID is "39", en-US is looked up as en-CA, so the exact check never
                // tests the en-US folder for these users. In non-AP, non-EU regions the en-US
                // folder can still match through the primary language en.
                if ((LangName == "en-US") && (geoId == "39"))
                    LangName = "en-CA";

                if (!string.IsNullOrEmpty(LangName))
                {
                    // matchedLangName is written before any check succeeds, so callers must use it
                    // only when the method returns true.
                    matchedLangName = LangName;
                    if (Directory.Exists(builder.Append(matchedLangName).ToString()))
                    {
                        foundLangFolder = true;
                    }
                    else
                    {
                        // AP and EU apply fixed substitutions and never fall back to
                        // primary-language matching; other regions do. Example in AP: zh-SG
                        // becomes zh-CN, zh-HK becomes zh-TW, and a language without zh keeps its
                        // own name.
                        if (regionName == GetRegionName(RegionEnum.Region_ASIA))
                        {
                            if (LangName.Contains("zh"))
                            {
                                if (LangName.Equals("zh-CN") || LangName.Equals("zh-SG"))
                                {
                                    matchedLangName = "zh-CN";
                                }
                                else
                                {
                                    matchedLangName = "zh-TW";
                                }
                            }

                            if (Directory.Exists(curRegionPath + matchedLangName))
                            {
                                foundLangFolder = true;
                            }
                        }
                        else if (regionName == GetRegionName(RegionEnum.Region_EU))
                        {
                            // uk-UA maps to ru-RU, and every other language keeps its own name.
                            if (LangName.Equals("uk-UA"))
                            {
                                matchedLangName = "ru-RU";
                            }
                            if (Directory.Exists(curRegionPath + matchedLangName))
                            {
                                foundLangFolder = true;
                            }
                        }
                        else
                        {
                            // Covers US, CN, JP and Default regions, where only the primary
                            // language tag has to match.
                            foundLangFolder = MatchByPrimaryLang(curRegionPath, LangName, ref matchedLangName);
                        }
                    }
                }
            }
            return foundLangFolder;
        }

        //let culture folder match by primary language
        //macth "en" to "en-US/en-GB"
        private bool MatchByPrimaryLang(string curRegionPath, string langName, ref string MatchedLangName)
        {
            bool foundLangFolder = false;

            // A path of 248 characters or more, or a missing folder, counts as no match.
            if (!string.IsNullOrEmpty(curRegionPath) && curRegionPath.Length < 248 && Directory.Exists(curRegionPath))
            {
                // Example: en-AU gives the primary tag en; a name without a dash is used whole.
                int dashIndex = langName.IndexOf('-');
                string primaryLang = dashIndex < 0 ? langName : langName.Substring(0, dashIndex);
                DirectoryInfo dir = new DirectoryInfo(curRegionPath);
                DirectoryInfo[] dirs = dir.GetDirectories();
                foreach (DirectoryInfo subDir in dirs)
                {
                    // This is a substring test, so the first subfolder whose name contains the
                    // primary tag anywhere wins. With en-GB and en-US both present, the one chosen
                    // depends on the order GetDirectories returns.
                    if (subDir.Name.Contains(primaryLang))
                    {
                        MatchedLangName = subDir.Name;
                        foundLangFolder = true;
                        break;
                    }
                }
            }

            return foundLangFolder;
        }

        /// <summary>
        /// Uses the same two-call pattern as GetUserPreferredUILanguages, but over the system's UI
        /// languages; any failure gives an empty string.
        /// </summary>
        private string GetSystemPreferredUILanguages()
        {
            UInt32 ulNumberOfLanguage = 0;
            UInt32 cBufferLength = 0;
            string sysLangList = null;
            if (GetSystemPreferredUILanguages(MUI_LANGUAGE_NAME, ref ulNumberOfLanguage, sysLangList, ref cBufferLength))
            {

                char[] szList = new char[cBufferLength];
                sysLangList = new string(szList);
                // Get a double-null terminated list of languages in the szList buffer.

                if (!GetSystemPreferredUILanguages(MUI_LANGUAGE_NAME, ref ulNumberOfLanguage, sysLangList, ref cBufferLength))
                {
                    sysLangList = string.Empty;
                }
            }
            else
            {
                sysLangList = string.Empty;
            }

            return sysLangList;
        }
    }
}
