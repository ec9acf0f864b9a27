/*
 * Tests ConfigManager resolved through TestApplicationService: settings are stored per plugin and
 * name, a later set overwrites an earlier one, and GURUCheckMgr reads its switch only from
 * ManageMyUpdate's EnableGURU.
 */
using WelbeLio.App;
using Xunit;

namespace WelbeLio.Tests
{
    public class ConfigManagerTests
    {
        [Fact]
        public void KeepsSetValuesAndGivesTheDefaultForUnknownOnes()
        {
            var config = TestApplicationService.Install(typeof(ConfigManager)).GetInstanceOf<IConfigManager>();

            config.SetConfig("ConfigTest", "Option", "42");

            Assert.Equal("42", config.GetConfig("ConfigTest", "Option"));
            config.SetConfig("ConfigTest", "Option", "43");
            Assert.Equal("43", config.GetConfig("ConfigTest", "Option"));
            Assert.Equal("none", config.GetConfig("ConfigTest", "Unknown", "none"));
            // The same name under another plugin is a separate setting, and with no default passed
            // the result is null.
            Assert.Null(config.GetConfig("OtherPlugin", "Option"));
        }

        [Fact]
        public void GuruIsEnabledOnlyByManageMyUpdatesEnableGuruOption()
        {
            var config = TestApplicationService.Install(typeof(ConfigManager)).GetInstanceOf<IConfigManager>();
            config.SetConfig("OtherPlugin", "EnableGURU", "true");
            Assert.False(GURUCheckMgr.GURUIsEnbale());

            // The test expects an upper-case TRUE to count as enabled.
            config.SetConfig("ManageMyUpdate", "EnableGURU", "TRUE");

            Assert.True(GURUCheckMgr.GURUIsEnbale());
        }
    }
}
