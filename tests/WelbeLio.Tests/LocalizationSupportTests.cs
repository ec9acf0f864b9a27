using System;
using System.IO;
using Microsoft.Win32;
using WelbeLio.Localization;
using Xunit;

namespace WelbeLio.Tests
{
    /// <summary>
    /// Sets the machine's region in the registry as the installer does, and removes it again.
    /// </summary>
    internal sealed class Region : IDisposable
    {
        private const string KEY = @"software\Sony Corporation\Shared Info";

        public Region(int? dwLocation, int? subdwLocation = null)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(KEY))
            {
                if (dwLocation.HasValue) key.SetValue("dwLocation", dwLocation.Value, RegistryValueKind.DWord);
                if (subdwLocation.HasValue) key.SetValue("subdwLocation", subdwLocation.Value, RegistryValueKind.DWord);
            }
        }

        public void Dispose() => Registry.LocalMachine.DeleteSubKeyTree(KEY, false);
    }

    public class LocalizationSupportTests
    {
        // Built as LocalizationSupport builds it: the test host's base directory has no trailing separator.
        internal static readonly string LangRoot = AppDomain.CurrentDomain.BaseDirectory + "langregion";

        [Theory]
        [InlineData(1, null, "AP")]
        [InlineData(2, null, "EU")]
        [InlineData(3, null, "US")]
        [InlineData(5, null, "JP")]
        [InlineData(1, 4, "CN")]
        [InlineData(9, null, "Default")]
        [InlineData(null, null, "Default")]
        public void RegionComesFromTheRegistry(int? dwLocation, int? subdwLocation, string region)
        {
            using (new Region(dwLocation, subdwLocation))
            {
                Assert.Equal(region, new LocalizationSupport().GetCurrentRegion());
            }
        }

        [Fact]
        public void LanguageFolderIsTheRegionsDefaultWhenItExists()
        {
            using (new Region(2))
            {
                Assert.EndsWith(@"langregion\Default\en-US", new LocalizationSupport().GetLangPath());

                Directory.CreateDirectory(Path.Combine(LangRoot, "EU", "en-GB"));
                try
                {
                    Assert.EndsWith(@"langregion\EU\en-GB", new LocalizationSupport().GetLangPath());
                }
                finally
                {
                    Directory.Delete(LangRoot, true);
                }
            }
        }

#if !WINDOWS
        // Under Mono the preferred language comes from LANG through stubs/kernel32.c; Windows reads the user's own.
        [Fact]
        public void LanguageFolderFollowsTheUsersPreferredLanguage()
        {
            string lang = Environment.GetEnvironmentVariable("LANG");
            using (new Region(2))
            {
                Directory.CreateDirectory(Path.Combine(LangRoot, "EU", "en-GB"));
                Directory.CreateDirectory(Path.Combine(LangRoot, "EU", "fr-FR"));
                Environment.SetEnvironmentVariable("LANG", "fr_FR.UTF-8");
                try
                {
                    Assert.EndsWith(@"langregion\EU\fr-FR", new LocalizationSupport().GetLangPath());
                }
                finally
                {
                    Environment.SetEnvironmentVariable("LANG", lang);
                    Directory.Delete(LangRoot, true);
                }
            }
        }
#endif
    }
}
