/*
 * Runs the app's services through the static AppCore, with each test either installing a fresh
 * TestApplicationService whose MEF container holds only the parts it names, or setting
 * AppCore.HostProcess to choose a host-specific branch. The helper types before the test class are
 * parts those tests compose: a concrete host over the action contract, a host that only records
 * closing, and three search providers that return two results, null and one result. AppCore keeps
 * its host process, property bag and host registry between tests, so tests clean up what they add,
 * and the assembly turns off parallel test runs.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading;
using WelbeLio.App;
using WelbeLio.ContextMenuLaunchApp;
using WelbeLio.KnownPath;
using WelbeLio.Localization;
using WelbeLio.ProgressBar;
using WelbeLio.Search;
using WelbeLio.WcfAction;
using WelbeLio.WcfHelper;
using Xunit;

namespace WelbeLio.Tests
{
    /// <summary>
    /// Closes the generic host over the action service and its contract so a real host can be built
    /// and opened. Address reads the URI of the endpoint the base class set up.
    /// </summary>
    public class ActionHost : AbstractWcfHost<WcfAction.WcfAction, IWcfActionContract>
    {
        public Uri Address => EndPoint.Address.Uri;
    }

    /// <summary>
    /// An IWcfHost that only records whether it was closed.
    /// </summary>
    internal class ClosingHost : IWcfHost
    {
        /// <summary>
        /// Set by Close and read by IsOpen, so a registry that closes hosts can be checked without
        /// opening a channel; Open does nothing.
        /// </summary>
        public bool Closed;
        public void Open() { }
        public bool IsOpen() => !Closed;
        public void Close() => Closed = true;
    }

    [Export(typeof(ISearchProvider))]
    public class TitleSearch : ISearchProvider
    {
        /// <summary>
        /// The same instance is returned twice for the exact string "care", so results can be
        /// matched and counted by reference. Any other criteria get an empty array.
        /// </summary>
        public static readonly SearchResult Found = new SearchResult();
        public IEnumerable<SearchResult> Search(string searchCriteria) => searchCriteria == "care" ? new[] { Found, Found } : new SearchResult[0];
    }

    [Export(typeof(ISearchProvider))]
    public class SilentSearch : ISearchProvider
    {
        /// <summary>
        /// Returns null rather than an empty sequence, so the manager's join must add nothing for
        /// this provider instead of failing.
        /// </summary>
        public IEnumerable<SearchResult> Search(string searchCriteria) => null;
    }

    [Export(typeof(ISearchProvider))]
    public class OtherSearch : ISearchProvider
    {
        /// <summary>
        /// Returned once for any criteria, and gives the third of the three results the search test
        /// expects.
        /// </summary>
        public static readonly SearchResult Found = new SearchResult();
        public IEnumerable<SearchResult> Search(string searchCriteria) => new[] { Found };
    }

    public class ServiceTests
    {
        [Fact]
        public void ShellProgressBarKeepsItsValuesAndReportsThem()
        {
            // Host process is static on AppCore and other tests leave it at other values, so it is
            // set before the container is built.
            AppCore.HostProcess = VCHostProcess.PELVOVANShell;
            var progress = TestApplicationService.Install(typeof(ProgressData), typeof(LocalizationService)).GetInstanceOf<IProgressData>();
            // Records each PropertyChanged name in order, so the test can check that each setter
            // below raises exactly one notification named after its property.
            var changed = new List<string>();
            ((INotifyPropertyChanged)progress).PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            int cancels = 0;
            progress.CancelRequested += (s, e) => cancels++;

            progress.IsVisible = true;
            progress.Title = "Title";
            progress.Description = "Description";
            progress.ToolBranding = "Brand";
            progress.EnableCancelButton = false;
            progress.Progress = 40;
            progress.IsIndeterminateProgress = true;
            ((IProgressDataCallback)progress).OnCancel();

            // Each value read back must equal what was set, the change list must follow the setter
            // order, and OnCancel, called through the callback interface, must raise
            // CancelRequested once.
            Assert.Equal(new object[] { true, "Title", "Description", "Brand", false, 40, true },
                new object[] { progress.IsVisible, progress.Title, progress.Description, progress.ToolBranding, progress.EnableCancelButton, progress.Progress, progress.IsIndeterminateProgress });
            Assert.Equal(new[] { "IsVisible", "Title", "Description", "ToolBranding", "EnableCancelButton", "Progress", "IsIndeterminateProgress" }, changed);
            Assert.Equal(1, cancels);
        }

        [Fact]
        public void HostOpensAtTheSessionsAddressAndIsClosedWhenUnregistered()
        {
            // Installing with no parts still replaces AppCore.ApplicationService and composes the
            // buffered logger, so no earlier test's service is used.
            TestApplicationService.Install();
            var host = new ActionHost();
            AppCore.WcfHosts.RegisterHost("ActionHost", host);

            host.Open();

            Assert.True(host.IsOpen());
            // With no process name, EndpointAddress gives the current session's address, and the
            // opened host must be listening there.
            Assert.Equal(AbstractWcfHost<WcfAction.WcfAction, IWcfActionContract>.EndpointAddress().Uri, host.Address);
            Assert.Same(host, AppCore.WcfHosts.GetHost("ActionHost"));
            // Unregistering must both close the host and drop its key, so GetHost returns null
            // afterwards.
            AppCore.WcfHosts.UnregisterHost("ActionHost");
            Assert.False(host.IsOpen());
            Assert.Null(AppCore.WcfHosts.GetHost("ActionHost"));
        }

        [Fact]
        public void ProcessAddressIsGivenOnlyWhenTheProcessRunsInTheConsoleSession()
        {
            // The test runner's own process name is a name that surely matches a running process.
            var running = System.Diagnostics.Process.GetCurrentProcess().ProcessName;

            var address = AbstractWcfHost<WcfAction.WcfAction, IWcfActionContract>.EndpointAddress(running);

            // Expected form is a named pipe on localhost holding the active console session id and
            // the contract type's full name. For example, session 1 gives
            // .../Session1/CrossComm/WelbeLio.WcfAction.IWcfActionContract.
            Assert.Equal(new Uri(string.Format("net.pipe://localhost/WCFTest/Session{0}/CrossComm/{1}", AppCore.ActiveConsoleSessionId, typeof(IWcfActionContract))), address.Uri);
            // A name that matches no process gives null rather than an address.
            Assert.Null(AbstractWcfHost<WcfAction.WcfAction, IWcfActionContract>.EndpointAddress("NoProcessHasThisName"));
        }

        [Fact]
        public void HostsAreRegisteredOnceAndAllClosedAtShutdown()
        {
            TestApplicationService.Install();
            var first = new ClosingHost();
            var second = new ClosingHost();

            AppCore.WcfHosts.RegisterHost("Once", first);
            // A second registration under a taken key is ignored, and a null key falls back to the
            // host type's full name, as the GetHost checks below show.
            AppCore.WcfHosts.RegisterHost("Once", second);
            AppCore.WcfHosts.RegisterHost(null, second);

            Assert.Same(first, AppCore.WcfHosts.GetHost("Once"));
            Assert.Same(second, AppCore.WcfHosts.GetHost(typeof(ClosingHost).FullName));
            // Shutdown must close every registered host. The unregister calls after it clear both
            // keys from the static registry for later tests.
            AppCore.WcfHosts.Shutdown();
            Assert.True(first.Closed && second.Closed);
            AppCore.WcfHosts.UnregisterHost("Once");
            AppCore.WcfHosts.UnregisterHost(typeof(ClosingHost).FullName);
        }

        [Fact]
        public void ActionStatusComesFromThePropertyBagInAdminHostsOnly()
        {
            try
            {
                // In the admin host the status comes from AppCore.PropertyBag. A true entry under
                // the action name counts as running, unless the entry named by
                // VSSUUPDATE_FEATURE_NAME is also true, which turns the same query false.
                AppCore.HostProcess = VCHostProcess.VCAdmin;
                var action = new WcfAction.WcfAction();
                Assert.False(action.IsActionRunning("ManageMyUpdate"));
                AppCore.PropertyBag["ManageMyUpdate"] = true;
                Assert.True(action.IsActionRunning("ManageMyUpdate"));
                AppCore.PropertyBag[MiteVelStrings.VSSUUPDATE_FEATURE_NAME] = true;
                Assert.False(action.IsActionRunning("ManageMyUpdate"));
                AppCore.PropertyBag.Remove(MiteVelStrings.VSSUUPDATE_FEATURE_NAME);

                // Other hosts ask the admin process, and none runs here.
                AppCore.HostProcess = VCHostProcess.PELVOVANShell;
                Assert.False(new WcfAction.WcfAction().IsActionRunning("ManageMyUpdate"));
            }
            finally
            {
                // PropertyBag is static, so both keys are removed even when an assertion fails.
                AppCore.PropertyBag.Remove("ManageMyUpdate");
                AppCore.PropertyBag.Remove(MiteVelStrings.VSSUUPDATE_FEATURE_NAME);
            }
        }

        [Fact]
        public void LaunchedProgramRunsInTheCurrentDirectoryWithItsArguments()
        {
            ILaunchApp launcher = TestApplicationService.Install(typeof(LaunchApp)).GetInstanceOf<ILaunchApp>();
            string output = Path.Combine(Directory.GetCurrentDirectory(), "launched.txt");
            File.Delete(output);
            try
            {
                // About 100000 bytes go to standard output before pwd writes the file, so the file
                // appears only if that output does not stop the child. The file then shows the
                // child's working directory.
                launcher.LaunchApplication("/bin/sh", "-c \"yes | head -c 100000 && pwd > launched.txt\"");
                // Polls up to 100 times at 50 ms, about five seconds, because the launch returns
                // before the child finishes. A non-empty file means pwd has written.
                for (int i = 0; i < 100 && !(File.Exists(output) && new FileInfo(output).Length > 0); i++)
                {
                    Thread.Sleep(50);
                }

                Assert.Equal(Directory.GetCurrentDirectory(), File.ReadAllText(output).Trim());
                // A program that does not exist must not throw out of LaunchApplication, or the
                // test fails.
                launcher.LaunchApplication("/no/such/program", "");
            }
            finally
            {
                File.Delete(output);
            }
        }

        [Fact]
        public void ExternalProgramsAreCountedInTheShellOnly()
        {
            // Outside the shell host, setting the flag is not counted at all.
            AppCore.HostProcess = VCHostProcess.VCSystemTray;
            ExternalStatus.ExternalStatus.SetExternalFlag(true);
            Assert.False(ExternalStatus.ExternalStatus.IsExternalEXELaunched());

            AppCore.HostProcess = VCHostProcess.PELVOVANShell;
            // In the shell host the flag acts as a counter: two sets and one clear leave it
            // raised, and only the second clear lowers it.
            ExternalStatus.ExternalStatus.SetExternalFlag(true);
            ExternalStatus.ExternalStatus.SetExternalFlag(true);
            ExternalStatus.ExternalStatus.SetExternalFlag(false);
            Assert.True(ExternalStatus.ExternalStatus.IsExternalEXELaunched());
            ExternalStatus.ExternalStatus.SetExternalFlag(false);
            Assert.False(ExternalStatus.ExternalStatus.IsExternalEXELaunched());
        }

        [Fact]
        public void KnownPathsAreTheMachinesFolders()
        {
            var paths = TestApplicationService.Install(typeof(KnownPathManager)).GetInstanceOf<KnownPathManager>();

            // Program data is expected to be the common application data folder. The temp path is
            // the Temp subfolder of local application data, not the system temp folder.
            Assert.Equal(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), paths.GetProgramDataPath());
            Assert.Equal(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Temp"), paths.GetTempPath());
        }

        [Fact]
        public void SearchJoinsEveryProvidersResults()
        {
            // All three providers are composed as ISearchProvider exports. The manager must join
            // their results, keep duplicates and skip the null, giving 2 + 0 + 1 = 3.
            var search = TestApplicationService.Install(typeof(SearchProviderManager), typeof(TitleSearch), typeof(SilentSearch), typeof(OtherSearch))
                .GetInstanceOf<SearchProviderManager>();

            SearchResult[] results = search.Search("care");

            Assert.Equal(3, results.Length);
            Assert.Equal(2, results.Count(r => r == TitleSearch.Found));
            Assert.Contains(OtherSearch.Found, results);
        }

        [Fact]
        public void HelpIdsMapToTopics()
        {
            // HelpDictionary maps numeric help ids to topic names, and three ids are checked as
            // samples.
            var help = new HelpDictionary().Dictionary;

            Assert.Equal("Welcome_to_PELVOVAN_Care", help[0]);
            Assert.Equal("Security.PELVOVAN_Update", help[20304]);
            Assert.Equal("Solution_Center", help[60500]);
        }
    }
}
