/*
 * Tests ModuleInitializer with one exported test module that records its calls in the static Steps
 * string. Both tests set the host to VCAgent and install WcfAction next to the initializer. They
 * subscribe to the cross-module events before triggering initialization, so no publication is
 * missed.
 */
using System.ComponentModel.Composition;
using System.Threading;
using WelbeLio.App;
using WelbeLio.Plugins;
using WelbeLio.PubSub;
using WelbeLio.WcfAction;
using Xunit;

namespace WelbeLio.Tests
{
    [Export(typeof(IModuleInit))]
    public class TestModule : IModuleInit
    {
        /// <summary>
        /// Steps is static, so it must be reset before each check. ConfigureLocalization appends L
        /// and Initialize appends I, so the string shows their order and count.
        /// </summary>
        public static string Steps = "";
        public bool IsInitialized { get; private set; }
        public void ConfigureLocalization() => Steps += "L";
        public void Initialize()
        {
            Steps += "I";
            IsInitialized = true;
        }
    }

    public class ModuleInitializerTests
    {
        [Fact]
        public void InitializesNewModulesOnceAndPublishesTheCommandLine()
        {
            AppCore.HostProcess = VCHostProcess.VCAgent;
            var container = TestApplicationService.Install(typeof(ModuleInitializer), typeof(WcfAction.WcfAction), typeof(TestModule)).Container;
            var initializer = container.GetExportedValue<ModuleInitializer>();
            initializer.CommandLineArguments = new[] { "-message" };
            string[] published = null;
            CrossModuleCommunication<CommandLineParametersXME>.Subscribe(e => published = e.CommandLineParameters);
            TestModule.Steps = "";

            // The second call must skip the module that is already initialized. Steps stays LI:
            // localization is configured before Initialize, and each runs once.
            initializer.Initialize(container.GetExports<IModuleInit>());
            initializer.Initialize(container.GetExports<IModuleInit>());

            Assert.Equal("LI", TestModule.Steps);
            Assert.Equal(new[] { "-message" }, published);
        }

        [Fact]
        public void InitializerThreadPublishesTheCommandLineOnceWhenThePluginsAreLoaded()
        {
            AppCore.HostProcess = VCHostProcess.VCAgent;
            var initializer = TestApplicationService.Install(typeof(ModuleInitializer), typeof(WcfAction.WcfAction), typeof(TestModule)).GetInstanceOf<ModuleInitializer>();
            initializer.CommandLineArguments = new[] { "-once" };
            int published = 0;
            var initialized = new ManualResetEvent(false);
            CrossModuleCommunication<CommandLineParametersXME>.Subscribe(e => published++);
            CrossModuleCommunication<PluginLoadXME>.Subscribe(e => { if (e.InitializedEvent) initialized.Set(); });

            // After InitializeModules, a load event aimed at ModuleInitializer is published. The
            // test waits up to 5000 ms for a PluginLoadXME with InitializedEvent set, then expects
            // exactly one command line publication.
            initializer.InitializeModules();
            CrossModuleCommunication<PluginLoadXME>.Publish(new PluginLoadXME { EventTarget = "ModuleInitializer", LoadEvent = true });

            Assert.True(initialized.WaitOne(5000));
            Assert.Equal(1, published);
        }
    }
}
