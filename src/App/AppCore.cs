using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Threading;

namespace WelbeLio.App
{
    /// <summary>
    /// Process-wide state shared by the host process and its plug-ins.
    /// </summary>
    public static class AppCore
    {
        private static readonly Dictionary<string, object> _propertyBag = new Dictionary<string, object>();
        private static readonly WcfHostAggregator _wcfHosts = new WcfHostAggregator();

        public static IApplicationService ApplicationService { get; set; }

        /// <summary>
        /// The kind of process this is; the host sets it in ConfigureHost.
        /// </summary>
        public static VCHostProcess HostProcess { get; set; }

        public static Dictionary<string, object> PropertyBag { get { return _propertyBag; } }

        public static WelbeLio.StateManager.StateManager StateManager { get; set; }

        public static Dispatcher UIDispatcher { get; set; }

        public static WcfHostAggregator WcfHosts { get { return _wcfHosts; } }

        /// <summary>
        /// Session of the current process.
        /// </summary>
        public static int SessionID { get { return Process.GetCurrentProcess().SessionId; } }

        public static int ActiveConsoleSessionId
        {
            get { return (int)WelbeLio.LaunchUserProcess.LaunchUserProcess.WTSGetActiveConsoleSessionId(); }
        }
    }
}
