/*
 * Exercises the feature list handling. FeaturesLoader locates and reads a Features.xml under the
 * language folder, and PluginDefinition.FromXmlReader turns Plugin elements into definitions while
 * storing their ConfigOptions in the config manager. Each test first installs the services it
 * needs through TestApplicationService. The parsing tests set AppCore.HostProcess before reading,
 * because host filtering and the loaded aspect depend on it. The Read helper offers every reader
 * position to FromXmlReader, so the tests also check that a skipped or compact plugin leaves the
 * reader where the next Plugin element can still be read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using WelbeLio.App;
using WelbeLio.Localization;
using Xunit;

namespace WelbeLio.Tests
{
    public class FeaturesTests
    {
        [Fact]
        public void EncryptedFeatureListCannotBeReadAndStaysEmpty()
        {
            // LocalizationSupport must be installed so the loader can resolve the language folder.
            // The file is written to Default\en-US under LangRoot, the folder the language path
            // falls back to when no region folder exists.
            TestApplicationService.Install(typeof(LocalizationSupport));
            string folder = Directory.CreateDirectory(Path.Combine(LocalizationSupportTests.LangRoot, "Default", "en-US")).FullName;
            // Text that is not XML cannot be parsed. The loader is expected to log a "Failed to
            // populate Plugins" message instead of throwing, leave Plugins empty and report any
            // feature as off.
            File.WriteAllText(Path.Combine(folder, "Features.xml"), "encrypted");
            try
            {
                var logger = new RecordingLogger();
                var loader = new FeaturesLoader(logger);

                loader.PopulatePlugins();

                Assert.Empty(loader.Plugins);
                Assert.Contains(logger.Messages, m => m.StartsWith("Failed to populate Plugins"));
                Assert.False(loader.FeatureStatus("Alpha"));
            }
            finally
            {
                // Removing the whole tree keeps tests that check the default language path from
                // finding this folder.
                Directory.Delete(LocalizationSupportTests.LangRoot, true);
            }
        }

        [Fact]
        public void MissingFeatureListGivesNoPlugins()
        {
            TestApplicationService.Install(typeof(LocalizationSupport));
            var logger = new RecordingLogger();
            var loader = new FeaturesLoader(logger);

            loader.PopulatePlugins();

            // With no file, LocateFeaturesXml gives null and PopulatePlugins does nothing: no
            // plugins and, unlike the unreadable case, no log message.
            Assert.Null(loader.LocateFeaturesXml());
            Assert.Empty(loader.Plugins);
            Assert.Empty(logger.Messages);
        }

        /// <summary>
        /// Steps the reader through the whole text and offers each position to FromXmlReader. A
        /// null result, as for disabled or excluded plugins, is dropped, so the list keeps document
        /// order.
        /// </summary>
        private static List<PluginDefinition> Read(string xml)
        {
            var plugins = new List<PluginDefinition>();
            using (var reader = XmlReader.Create(new StringReader(xml)))
            {
                while (reader.Read())
                {
                    PluginDefinition definition = PluginDefinition.FromXmlReader(reader);
                    if (definition != null)
                    {
                        plugins.Add(definition);
                    }
                }
            }
            return plugins;
        }

        [Fact]
        public void OnlyEnabledPluginsForThisHostAreDefinedWithTheirOptions()
        {
            // ConfigManager is installed so the parse has somewhere to store ConfigOptions; they
            // are read back by plugin name and option element name.
            var config = TestApplicationService.Install(typeof(ConfigManager)).GetInstanceOf<IConfigManager>();
            // The host is set before parsing, because the non-inclusive host list naming this
            // process is what excludes the third plugin.
            AppCore.HostProcess = VCHostProcess.PELVOVANShell;

            var plugins = Read(@"<Features>
  <Plugin Name=""Enabled"" Enabled=""True"">
    <ConfigOptions>
      <PreInstall Value=""yes"" />
      <Mode Value=""fast"" />
    </ConfigOptions>
  </Plugin>
  <Plugin Name=""Disabled"" Enabled=""False"" />
  <Plugin Name=""Excluded"" Enabled=""True"">
    <PluginHosts Inclusive=""False"">
      <Host Process=""PELVOVANShell"" />
    </PluginHosts>
  </Plugin>
</Features>");

            // Disabled is dropped by Enabled="False", and Excluded by Inclusive="False" naming the
            // current process. Only Enabled remains, and both of its options are stored.
            Assert.Equal(new[] { "Enabled" }, plugins.Select(p => p.PluginName));
            Assert.Equal("yes", config.GetConfig("Enabled", "PreInstall"));
            Assert.Equal("fast", config.GetConfig("Enabled", "Mode"));
        }

        [Fact]
        public void EmptyHostsAndOptionsAndCompactOptionsLeaveTheNextPluginsWhole()
        {
            var config = TestApplicationService.Install(typeof(ConfigManager)).GetInstanceOf<IConfigManager>();
            AppCore.HostProcess = VCHostProcess.VCAgent;

            // Self-closing PluginHosts and ConfigOptions, and options with no whitespace between
            // elements, must not make the parser swallow the following Plugin elements. The third
            // plugin is still excluded for VCAgent.
            var plugins = Read(@"<Features>
  <Plugin Name=""NoHosts"" Enabled=""True"">
    <PluginHosts />
    <ConfigOptions />
  </Plugin>
  <Plugin Name=""Compact"" Enabled=""True""><ConfigOptions><First Value=""1"" /><Second Value=""2"" /></ConfigOptions></Plugin>
  <Plugin Name=""Excluded"" Enabled=""True"">
    <PluginHosts Inclusive=""False"">
      <Host Process=""VCAgent"" />
    </PluginHosts>
  </Plugin>
</Features>");

            // NoHosts is kept, so an empty host list does not restrict a plugin.
            Assert.Equal(new[] { "NoHosts", "Compact" }, plugins.Select(p => p.PluginName));
            Assert.Equal("1", config.GetConfig("Compact", "First"));
            Assert.Equal("2", config.GetConfig("Compact", "Second"));
        }

        [Fact]
        public void HostsDecideWhichAspectsAreLoaded()
        {
            TestApplicationService.Install();
            AppCore.HostProcess = VCHostProcess.VCAgent;

            // Agent names VCAgent with aspect BL, while ShellOnly names only the other host and is
            // skipped under VCAgent.
            var plugins = Read(@"<Features>
  <Plugin Name=""Agent"" Enabled=""True"">
    <PluginHosts>
      <Host Process=""VCAgent"" Aspect=""BL"" />
      <Host Process=""PELVOVANShell"" Aspect=""Both"" />
    </PluginHosts>
  </Plugin>
  <Plugin Name=""ShellOnly"" Enabled=""True"">
    <PluginHosts>
      <Host Process=""PELVOVANShell"" Aspect=""Both"" />
    </PluginHosts>
  </Plugin>
</Features>");

            var agent = Assert.Single(plugins);
            // With the BL aspect, FullNamePL stays null and FullNameBL is expected to end with
            // Agent\AgentMockBL.dll under VCAgent.
            Assert.Null(agent.FullNamePL);
            Assert.EndsWith(@"Agent\AgentMockBL.dll", agent.FullNameBL);
            // After switching the host, a definition built from the plugin name alone gives the PL
            // path Agent\AgentPL.dll.
            AppCore.HostProcess = VCHostProcess.PELVOVANShell;
            Assert.EndsWith(@"Agent\AgentPL.dll", new PluginDefinition { PluginName = "Agent" }.FullNamePL);
        }
    }
}
