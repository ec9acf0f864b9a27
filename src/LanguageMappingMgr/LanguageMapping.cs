/*
 * Finds, once when the object is created, the local index.html of the user guide. It joins a
 * region-and-language folder to one of three root folders under ProgramData, tries the roots in a
 * fixed order, and falls back to a default language folder for the region.
 * GetFilePathInCurrentRegion must run before IsManualFilePathValid, because it sets _region, which
 * the fallback reads. PELVOVANManualFilePath is empty when no candidate file exists on disk.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using WelbeLio.App;
using WelbeLio.KnownPath;
using WelbeLio.Localization;

namespace WelbeLio.LanguageMappingMgr
{
    /// <summary>
    /// Get user guide path.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(ILanguageMapping))]
    public class LanguageMapping : ILanguageMapping
    {
        #region CONSTANT STRING
        /// <summary>
        /// Each root ends in a backslash and the relative part begins with the region name. So a
        /// full path is ProgramData base + root + region + "\" + language folder + "\index.html".
        /// </summary>
        private const string LOCAL_SITE_PATH_NAME = @"\LocalSite\PELVOVAN User Guide\";
        private const string UPDATE_MANUAL_PATH_NAME = @"\UpdatedManual\PELVOVAN User Guide\";
        private const string BASIC_MANUAL_PATH_NAME = @"\BasicManual\PELVOVAN User Guide\";
        private const string LOCALHOST_PATH = "http://localhost:3000/pelvovan user guide/";
        private const string FILE_NAME = @"\index.html";
        /// <summary>
        /// These default folders start with a backslash because they are appended straight after
        /// the region name. CN uses CHS, JP uses JPN and every other region uses ENG. The "ENG"
        /// literals in GetFilePathInCurrentRegion have no backslash because that method adds the
        /// separator itself.
        /// </summary>
        private const string DEFAULT_LAN_FOLDER = @"\ENG";
        private const string CN_DEFAULT_LAN_FOLDER = @"\CHS";
        private const string JP_DEFAULT_LAN_FOLDER = @"\JPN"; 

        /// <summary>
        /// Chooses which root GetPELVOVANManualRootPath appends; GetPELVOVANManualFilePath tries
        /// the roots in the order listed.
        /// </summary>
        private enum PathType
        {
            LOCALSITE,
            UPDATEMANUAL,
            BASICMANUAL
        }
        #endregion

        #region VARIABLE STRING

        private string _pelvovanManualFilePath = string.Empty;
        /// <summary>
        /// Written as a side effect of GetFilePathInCurrentRegion and read later by
        /// IsManualFilePathValid. It stays empty if the localization lookup throws before assigning
        /// it.
        /// </summary>
        private string _region = string.Empty;

        #endregion

        /// <summary>User Guide Path.</summary>
        public LanguageMapping()
        {
            // Resolution happens only here, so the property never changes after construction.
            GetPELVOVANManualFilePath();
        }

        /// <summary>PELVOVANManualFilePath.</summary>
        public string PELVOVANManualFilePath
        {
            get
            {
                return _pelvovanManualFilePath;
            }
        }
        
        /// <summary>Resolves the local manual file path.</summary>
        private void GetPELVOVANManualFilePath()
        {
            bool validPath = false;
            string tempFilePath = string.Empty;
            // Computed once and reused for all three roots; this call also sets _region before the
            // validity checks need it.
            string filePath = GetFilePathInCurrentRegion();

            // 0. get PELVOVAN Care manual local path: %programdata%/Sony Corporation/PELVOVAN Care/Localsite/Pelvovan User Guide/******.html
            string ldPath = GetPELVOVANManualRootPath(PathType.LOCALSITE);
            // IsManualFilePathValid writes tempFilePath only on success, so each branch below
            // copies it only when validPath is true.
            validPath = IsManualFilePathValid(ldPath, filePath, ref tempFilePath);

            // 1. try updates path: C:\ProgramData\Sony Corporation\PELVOVAN Care\UpdatedManual
            if (!validPath)
            {
                // Reached only when the LocalSite root gave no file.
                ldPath = GetPELVOVANManualRootPath(PathType.UPDATEMANUAL);
                validPath = IsManualFilePathValid(ldPath, filePath, ref tempFilePath);
                _pelvovanManualFilePath = (validPath) ? tempFilePath : string.Empty;
            }
            else
            {
                // The LocalSite root won, so the later checks are skipped because validPath is
                // already true.
                _pelvovanManualFilePath = tempFilePath;
            }

            // 2. try basic manual path: C:\ProgramData\Sony Corporation\PELVOVAN Care\BasicManual
            if (!validPath)
            {
                // Last attempt. If it also fails, the resolved path is an empty string.
                ldPath = GetPELVOVANManualRootPath(PathType.BASICMANUAL);
                validPath = IsManualFilePathValid(ldPath, filePath, ref tempFilePath);
                _pelvovanManualFilePath = (validPath) ? tempFilePath : string.Empty;
            }
        }

        /// <summary>Get PELVOVAN Manual Path</summary>
        /// <returns>
        /// Manual root path.
        /// </returns>
        private string GetPELVOVANManualRootPath(PathType pathType)
        {
            StringBuilder pathBuilder = new StringBuilder();

            try
            {
                // Get application data folder % windir%/programdata.
                KnownPathManager knownPathManager = new KnownPathManager();
                // The appended suffix means this string is never empty, so the real guard is
                // Directory.Exists. When the folder is missing, the builder stays empty and "" is
                // returned.
                string programDataPath = knownPathManager.GetProgramDataPath() + @"\Sony Corporation\PELVOVAN Care";

                if (!string.IsNullOrEmpty(programDataPath) && Directory.Exists(programDataPath))  //whether the file is valid
                {
                    switch (pathType)
                    {
                        case PathType.LOCALSITE:
                            {
                                pathBuilder.Append(programDataPath).Append(LOCAL_SITE_PATH_NAME);
                                break;
                            }
                        case PathType.UPDATEMANUAL:
                            {
                                pathBuilder.Append(programDataPath).Append(UPDATE_MANUAL_PATH_NAME);
                                break;
                            }
                        case PathType.BASICMANUAL:
                            {
                                pathBuilder.Append(programDataPath).Append(BASIC_MANUAL_PATH_NAME);
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }                   
                }
            }
            catch (ArgumentOutOfRangeException)
            {

            }
            catch
            {
            }

            // Every exception is swallowed and gives an empty string, which IsManualFilePathValid
            // treats as a missing root.
            return pathBuilder.ToString();
        }

        /// <summary>Get file path according to the region information.</summary>
        private string GetFilePathInCurrentRegion()
        {
            StringBuilder strBuilder = new StringBuilder();

            try
            {
                // Any exception in this block, including one from the service lookup, is caught
                // below. Because the builder is only appended at the end, the method then returns
                // an empty string.
                ILocalizationSupport langSupport = AppCore.ApplicationService.GetInstanceOf<ILocalizationSupport>();
                _region = langSupport.GetCurrentRegion();
                // The culture name looks like "zh-CN" or "sv-SE", and it is upper-cased before
                // each dictionary lookup. The invariant culture gives an empty name, so the later
                // Substring(0, 2) throws and the result is empty.
                string currentLanguageRegion = CultureInfo.CurrentUICulture.ToString();
                string middleFolder = string.Empty;
                Dictionary<string, string> dictionary = LanguageMappingHelper.PELVOVANManualMapping;

                // CN region: Chinese cultures are looked up by full name, so "zh-TW" and "zh-CN"
                // can map to different folders. Other cultures use the two-letter prefix, so
                // "fr-FR" is looked up as "FR", and a miss gives "ENG".
                if (!string.IsNullOrEmpty(_region) && _region.Equals(langSupport.GetRegionName(RegionEnum.Region_CN)))
                {
                    if (currentLanguageRegion.ToUpperInvariant().Contains("ZH"))
                    {
                        middleFolder = (dictionary.ContainsKey(currentLanguageRegion.ToUpperInvariant()))
                            ? dictionary[currentLanguageRegion.ToUpperInvariant()]
                            : "ENG";
                    }
                    else
                    {
                        middleFolder = dictionary.ContainsKey(currentLanguageRegion.Substring(0, 2).ToUpperInvariant())
                            ? dictionary[currentLanguageRegion.Substring(0, 2).ToUpperInvariant()]
                            : "ENG";
                    }
                }
                else if (!string.IsNullOrEmpty(_region) && _region.Equals(langSupport.GetRegionName(RegionEnum.Region_ASIA)))
                {
                    // ASIA region: Chinese cultures and ar-SA are looked up by full name. All
                    // others use the two-letter prefix.
                    if (currentLanguageRegion.ToUpperInvariant().Contains("ZH") ||
                        currentLanguageRegion.ToUpperInvariant().Equals("AR-SA"))
                    {
                        middleFolder = (dictionary.ContainsKey(currentLanguageRegion.ToUpperInvariant()))
                            ? dictionary[currentLanguageRegion.ToUpperInvariant()]
                            : "ENG";
                    }
                    else
                    {
                        middleFolder = dictionary.ContainsKey(currentLanguageRegion.Substring(0, 2).ToUpperInvariant())
                            ? dictionary[currentLanguageRegion.Substring(0, 2).ToUpperInvariant()]
                            : "ENG";
                    }
                }
                else if (!string.IsNullOrEmpty(_region) && _region.Equals(langSupport.GetRegionName(RegionEnum.Region_EU)))
                {
                    // EU region: these three cultures are looked up by full name. Serbian Latin
                    // uses the seven-character prefix, so "sr-Latn-RS" becomes "SR-LATN" and stays
                    // apart from Cyrillic "SR". All others use two letters.
                    if (currentLanguageRegion.ToUpperInvariant().Equals("DA-DK") || 
                        currentLanguageRegion.ToUpperInvariant().Equals("SV-SE") ||
                        currentLanguageRegion.ToUpperInvariant().Equals("UK-UA"))
                    {
                        middleFolder = (dictionary.ContainsKey(currentLanguageRegion.ToUpperInvariant()))
                            ? dictionary[currentLanguageRegion.ToUpperInvariant()]
                            : "ENG";
                    }
                    else if (currentLanguageRegion.ToUpperInvariant().Contains("SR-LATN"))
                    {
                        middleFolder = dictionary.ContainsKey(currentLanguageRegion.Substring(0, 7).ToUpperInvariant())
                           ? dictionary[currentLanguageRegion.Substring(0, 7).ToUpperInvariant()]
                           : "ENG";
                    }
                    else
                    {
                        middleFolder = dictionary.ContainsKey(currentLanguageRegion.Substring(0, 2).ToUpperInvariant())
                            ? dictionary[currentLanguageRegion.Substring(0, 2).ToUpperInvariant()]
                            : "ENG";
                    } 
                }
                else
                {
                    // Any other region, including an empty one, always uses the two-letter prefix,
                    // so "zh-TW" is looked up as "ZH".
                    middleFolder = dictionary.ContainsKey(currentLanguageRegion.Substring(0, 2).ToUpperInvariant())
                           ? dictionary[currentLanguageRegion.Substring(0, 2).ToUpperInvariant()]
                           : "ENG";
                }

                // For a region R and "de-DE" mapped to folder F, the result is "R\F\index.html".
                // If the region is empty, it is "\F\index.html".
                strBuilder.Append(_region).Append(@"\").Append(middleFolder).Append(FILE_NAME);

            }
            catch (ArgumentNullException)
            {
            }
            catch
            {
            }

            return strBuilder.ToString();
        }

        /// <summary>whether the file exist or not.</summary>
        private bool IsManualFilePathValid(string rootPath, string filePath, ref string wholeFilePath)
        {
            bool validPath = false;
            // Seeded with rootPath so filePath is appended straight after the root's trailing
            // backslash.
            StringBuilder builder = new StringBuilder(rootPath);

            if (!string.IsNullOrEmpty(rootPath) && Directory.Exists(rootPath))
            {
                // If filePath is empty because region lookup failed, fullPath is the root folder
                // itself. File.Exists returns false for a folder, so the default-language fallback
                // runs.
                string fullPath = builder.Append(filePath).ToString();

                if (!string.IsNullOrEmpty(fullPath) && File.Exists(fullPath))
                {
                    wholeFilePath = fullPath;
                    validPath = true;
                }

                // The fallback ignores the user's language and uses the region's default folder,
                // again built from _region.
                if (!validPath)
                {
                    // it is necessary to select default's path.
                    string defaultPath = string.Empty;
                    ILocalizationSupport langSupport = AppCore.ApplicationService.GetInstanceOf<ILocalizationSupport>();

                    if (!string.IsNullOrEmpty(_region) && _region.Equals(langSupport.GetRegionName(RegionEnum.Region_CN)))
                    {
                        defaultPath = new StringBuilder(rootPath).Append(_region).Append(CN_DEFAULT_LAN_FOLDER).Append(FILE_NAME).ToString();
                    }
                    else if (!string.IsNullOrEmpty(_region) && _region.Equals(langSupport.GetRegionName(RegionEnum.Region_JP)))
                    {
                        defaultPath = new StringBuilder(rootPath).Append(_region).Append(JP_DEFAULT_LAN_FOLDER).Append(FILE_NAME).ToString();
                    }
                    else
                    {
                        defaultPath = new StringBuilder(rootPath).Append(_region).Append(DEFAULT_LAN_FOLDER).Append(FILE_NAME).ToString();
                    }

                    // On a miss, wholeFilePath is left as the caller passed it.
                    if (!string.IsNullOrEmpty(defaultPath) && File.Exists(defaultPath))
                    {
                        wholeFilePath = defaultPath;
                        validPath = true;
                    }
                }
            }

            return validPath;
        }
    }
}
