/*
 * Checks that MetricsController hands each entry to every exported IMetricsLog and fills missing
 * values from Metrics attributes. Each test instance installs two logs, the second derived from
 * the first, and Single asserts that both received the very same entry. The Metrics attributes on
 * the assembly, the base class, the test class and the method are the layers the stack-following
 * overload consults.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using WelbeLio.APIs;
using WelbeLio.Metrics;
using Xunit;

[assembly: Metrics(ApplicationID = "TestApp", Result = "assembly")]

namespace WelbeLio.Tests
{
    [Export(typeof(IMetricsLog))]
    public class FirstMetricsLog : IMetricsLog
    {
        public List<IMetricEntry> Items { get; } = new List<IMetricEntry>();
        public List<IMetricEntry> VCR { get; } = new List<IMetricEntry>();
        public void LogItem(IMetricEntry metricEntry) => Items.Add(metricEntry);
        public void LogVCR(IMetricEntry metricEntry) => VCR.Add(metricEntry);
    }

    [Export(typeof(IMetricsLog))]
    public class SecondMetricsLog : FirstMetricsLog { }

    [Metrics(Function = "base", Action = "base")]
    public class MetricsTestsBase { }

    [Metrics(Function = "type")]
    public class MetricsTests : MetricsTestsBase
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so each test starts with freshly installed,
        /// empty logs.
        /// </summary>
        private readonly List<IMetricsLog> _logs = TestApplicationService.Install(typeof(FirstMetricsLog), typeof(SecondMetricsLog)).GetManyInstancesOf<IMetricsLog>();

        /// <summary>
        /// Picks one list from each log, requires exactly one entry in both, and checks that the
        /// two logs hold the same object.
        /// </summary>
        private IMetricEntry Single(Func<FirstMetricsLog, List<IMetricEntry>> entries)
        {
            Assert.Equal(2, _logs.Count);
            IMetricEntry entry = Assert.Single(entries((FirstMetricsLog)_logs[0]));
            Assert.Same(entry, Assert.Single(entries((FirstMetricsLog)_logs[1])));
            return entry;
        }

        [Fact]
        public void EveryMetricsLogGetsTheEntry()
        {
            MetricsController.LogItem("Area", "Function", "Action", "Result", "key");

            IMetricEntry entry = Single(l => l.Items);
            Assert.Equal(new[] { "Area", "Function", "Action", "Result" }, new[] { entry.Area, entry.Function, entry.Action, entry.Result });
            Assert.Equal(new[] { "key" }, entry.ExtensionKeys);
            // The plain string overload leaves the application ID unset.
            Assert.Null(entry.ApplicationID);
        }

        [Fact]
        public void ApplicationIdExceptionsAndVcrEntriesReachTheirLogs()
        {
            var exception = new InvalidOperationException();
            // The enum overload turns ToastNoti into an application name, and LogException stores
            // the exception object itself. Both land in Items in call order, so index 0 and 1
            // match the calls.
            MetricsController.LogItem(ApplicationIDEnum.ToastNoti, "Area");
            MetricsController.LogException(exception, "Area");
            // LogVCR reaches only the VCR lists, and NewApplicationID surfaces as ApplicationID.
            MetricsController.LogVCR(new BaseMetricEntry { NewApplicationID = "New", Area = "VCR" });

            var items = ((FirstMetricsLog)_logs[0]).Items;
            Assert.Equal("PELVOVAN Care", items[0].ApplicationID);
            Assert.Same(exception, items[1].Exception);
            IMetricEntry vcr = Single(l => l.VCR);
            Assert.Equal("New", vcr.ApplicationID);
            Assert.Equal("VCR", vcr.Area);
        }

        [Fact]
        [Metrics(Area = "method")]
        public void FollowingTheStackFillsOnlyMissingValuesInnermostFirst()
        {
            // Passing true makes the controller walk the stack, filling each empty value from the
            // innermost attribute that sets it. Area comes from the method, Function from the test
            // class, which hides the base's Function, Action from the base and ApplicationID from
            // the assembly. The explicit Result beats the assembly's.
            MetricsController.LogItem(new BaseMetricEntry { Result = "explicit" }, true);

            IMetricEntry entry = Single(l => l.Items);
            Assert.Equal("method", entry.Area);
            Assert.Equal("type", entry.Function);
            Assert.Equal("base", entry.Action);
            Assert.Equal("TestApp", entry.ApplicationID);
            Assert.Equal("explicit", entry.Result);
        }
    }
}
