/*
 * Checks how LanguageMapping finds the user guide's index.html under ProductData.Folder, using the
 * region set in the registry and the current UI culture. Manual creates a guide page at site,
 * guide folder, region and language folder. ManualPath sets the registry values and the culture,
 * installs fresh LocalizationSupport and LanguageMapping services and reads the manual path. Every
 * test removes the product data afterwards, so pages from one case cannot satisfy another.
 */
using System;
using System.Globalization;
using System.IO;
using WelbeLio.LanguageMappingMgr;
using WelbeLio.Localization;
using Xunit;

namespace WelbeLio.Tests
{
    public class LanguageMappingTests
    {
        private static void Manual(string site, string region, string folder)
        {
            string path = Path.Combine(ProductData.Folder, site, "PELVOVAN User Guide", region, folder);
            Directory.CreateDirectory(path);
            File.WriteAllText(Path.Combine(path, "index.html"), "manual");
        }

        /// <summary>
        /// The services are installed inside the Region scope and after the culture change, so the
        /// mapping sees both. The previous UI culture is restored, and the registry key deleted,
        /// even when the lookup throws.
        /// </summary>
        private static string ManualPath(int? dwLocation, int? subdwLocation, string culture)
        {
            CultureInfo uiCulture = CultureInfo.CurrentUICulture;
            try
            {
                using (new Region(dwLocation, subdwLocation))
                {
                    CultureInfo.CurrentUICulture = new CultureInfo(culture);
                    return TestApplicationService.Install(typeof(LocalizationSupport), typeof(LanguageMapping))
                        .GetInstanceOf<ILanguageMapping>().PELVOVANManualFilePath;
                }
            }
            finally
            {
                CultureInfo.CurrentUICulture = uiCulture;
            }
        }

        [Fact]
        public void ManualIsLookedForInLocalSiteThenUpdatedThenBasic()
        {
            try
            {
                // Sites are added from lowest to highest priority, and after each addition the new
                // site must win: LocalSite over UpdatedManual over BasicManual.
                Manual("BasicManual", "US", "JPN");
                Assert.EndsWith(@"BasicManual\PELVOVAN User Guide\US\JPN\index.html", ManualPath(3, null, "ja-JP"));
                Manual("UpdatedManual", "US", "JPN");
                Assert.EndsWith(@"UpdatedManual\PELVOVAN User Guide\US\JPN\index.html", ManualPath(3, null, "ja-JP"));
                Manual("LocalSite", "US", "JPN");
                Assert.EndsWith(@"LocalSite\PELVOVAN User Guide\US\JPN\index.html", ManualPath(3, null, "ja-JP"));
            }
            finally
            {
                ProductData.Remove();
            }
            // Once every site is gone, the path is an empty string rather than null.
            Assert.Equal("", ManualPath(3, null, "ja-JP"));
        }

        /// <summary>
        /// Each row gives registry values and a culture, followed by the region and language folder
        /// expected under BasicManual.
        /// </summary>
        [Theory]
        [InlineData(1, null, "zh-TW", "AP", "CHT")]
        [InlineData(1, null, "ar-SA", "AP", "ARA")]
        [InlineData(2, null, "uk-UA", "EU", "UKR")]
        [InlineData(2, null, "sr-Latn-RS", "EU", "SRL")]
        [InlineData(1, 4, "zh-CN", "CN", "CHS")]
        [InlineData(3, null, "en-US", "US", "ENG")]
        // The region's default folder stands in for a missing language folder.
        [InlineData(2, null, "ja-JP", "EU", "ENG")]
        [InlineData(1, 4, "en-US", "CN", "CHS")]
        [InlineData(5, null, "en-US", "JP", "JPN")]
        public void LanguageFolderFollowsTheRegion(int? dwLocation, int? subdwLocation, string culture, string region, string folder)
        {
            try
            {
                // Only the expected folder exists, so the assertion fails if the mapping picks any
                // other one.
                Manual("BasicManual", region, folder);
                Assert.EndsWith(region + @"\" + folder + @"\index.html", ManualPath(dwLocation, subdwLocation, culture));
            }
            finally
            {
                ProductData.Remove();
            }
        }
    }
}
