/*
 * Answers whether a plugin's action is running, either from the local property bag or by asking
 * another process over a named pipe. In the VCAdmin and VCAgent host processes no proxy is
 * created, and the answer comes from AppCore.PropertyBag. In any other process the question goes
 * through WcfActionProxy, but only while a VCAdmin process is running in the same session;
 * otherwise the answer is false.
 */
using System;
using System.ServiceModel;
using System.ComponentModel.Composition;
using WelbeLio.App;
using WelbeLio.WcfHelper;

namespace WelbeLio.WcfAction
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(IWcfActionContract))]
    public class WcfAction : IWcfActionContract
    {
        /// <summary>
        /// Static, so all instances share one proxy; each construction outside VCAdmin and VCAgent
        /// replaces it with a new one.
        /// </summary>
        private static WcfActionProxy _proxy = null;

        public WcfAction()
        {
            if (AppCore.HostProcess != VCHostProcess.VCAdmin && AppCore.HostProcess != VCHostProcess.VCAgent)
            {
                _proxy = new WcfActionProxy();
            }

        }

        public bool IsActionRunning(string pluginName)
        {
            bool result = false;

            if (_proxy == null)
            {
                if (AppCore.PropertyBag.ContainsKey(pluginName))
                {
                    bool getStatusFromPropertyBag = (bool)AppCore.PropertyBag[pluginName];
                    bool VSSU = false;

                    if (getStatusFromPropertyBag)
                    {
                        if (AppCore.PropertyBag.ContainsKey(MiteVelStrings.VSSUUPDATE_FEATURE_NAME))
                        {
                            VSSU = (bool)AppCore.PropertyBag[MiteVelStrings.VSSUUPDATE_FEATURE_NAME];
                        }
                    }

                    // A true VSSU flag overrides the plugin flag. Example: plugin true and VSSU
                    // true gives false, while plugin true with no VSSU key gives true.
                    result = (VSSU == true) ? false : getStatusFromPropertyBag;
                }
            }
            else
            {
                if (IsProcessExistsInActiveSession("VCAdmin") == 1)
                {
                    // A closed, closing or faulted channel cannot carry calls, so it is aborted
                    // and replaced before the query.
                    if (ProxyIsBroken())
                    {
                        _proxy.Abort();
                        _proxy = new WcfActionProxy();
                    }
                    result = _proxy.IsActionRunning(pluginName);
                }
            }

            return result;
        }

        private bool ProxyIsBroken()
        {
            return _proxy.State == CommunicationState.Closed || _proxy.State == CommunicationState.Closing || _proxy.State == CommunicationState.Faulted;
        }

        /// <summary>
        /// Returns 1 when a process with this name, given without extension, runs in the current
        /// session, and 0 otherwise. The final name check is case-sensitive after appending .exe to
        /// both sides. A process whose details throw when read, for example because it has exited,
        /// is skipped.
        /// </summary>
        private int IsProcessExistsInActiveSession(string processName)
        {
            int result = 0;
            var session = System.Diagnostics.Process.GetCurrentProcess().SessionId;
            foreach (var process in System.Diagnostics.Process.GetProcessesByName(processName))
            {
                try
                {
                    string procName = process.ProcessName;
                    procName += ".exe";
                    if (procName.Equals(processName + ".exe") &&
                        process.SessionId == session)
                    {
                        result = 1;
                        break;
                    }
                }
                catch
                {
                    result = 0;
                }
            }
            return result;
        }

    }
}
