/*
 * Launches a program through a late-bound COM object created from a ProgID and called by name. It
 * can either show a window or run the process without one, and it can ask to wait. A private
 * helper reports whether a named process runs in the session attached to the physical console.
 */
using System;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace WelbeLio.LaunchUserProcess
{
	/// <summary>
    /// Used to launch user process.
    /// Is a PELVOVAN Care internall service.
	/// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export]
	public class LaunchUserProcess
	{      
	    /// <summary>
	    /// Returns the console session ID, or 0xFFFFFFFF when no session is attached; after the
	    /// (int) cast below that becomes -1 and matches no process.
	    /// </summary>
	    [DllImport("kernel32.dll", SetLastError = true)]
        public static extern uint WTSGetActiveConsoleSessionId();

        /// <summary>launch user process.</summary>
	    public bool LaunchProcessAsUser(string fileName, string parameter, bool wait, bool showUI)
        {
            bool success = false;
            object workItem = null;

            try
            {
                string cmdLine = string.Empty;

                // Joined with one space and no quoting; an empty parameter leaves a trailing
                // space.
                cmdLine = fileName + " " + parameter;

                // Returns null when the ProgID is not registered, in which case success stays
                // false without an exception.
                Type workItemType = System.Type.GetTypeFromProgID("VCService.VCServiceObject");

                if (workItemType != null)
                {
                    workItem = Activator.CreateInstance(workItemType);

                    if (workItem != null)
                    {
                        // Waiting is signalled by the literal string "wait"; no wait is an empty
                        // string.
                        string waitStr = (wait == true) ? "wait" : string.Empty;
                        object[] methodCallArgs = { fileName, cmdLine, waitStr };

                        if (showUI)
                        {
                            workItemType.InvokeMember("LaunchWindowASUser", System.Reflection.BindingFlags.InvokeMethod, null, workItem, methodCallArgs);
                        }
                        else
                        {
                            workItemType.InvokeMember("LaunchProcessASUser", System.Reflection.BindingFlags.InvokeMethod, null, workItem, methodCallArgs);
                        }     
                        // Success only means the call returned without throwing; whatever the COM
                        // method returns is discarded.
                        success = true;
                    }
                }
            }
            catch
            {
                success = false;
            }
            finally
            {
                if (workItem != null)
                {
                    // Runs on success and failure alike and fully releases the COM wrapper, so
                    // workItem must not be used afterwards.
                    Marshal.FinalReleaseComObject(workItem);
                }
            }

            return success;
        }

        /// <summary>
        /// Determines whether process is exists in active session or not.
        /// </summary>
        private int IsProcessExistsInActiveSession(string processName)
        {
            int boolExist = 0;
            uint activeSessionId = WTSGetActiveConsoleSessionId();

            Process[] pArray = Process.GetProcessesByName(processName);
            string fileName = string.Empty;

            foreach (Process p in pArray)
            {
                //Double check file full path here to find if it's the specific .exe program instance you want.
                try
                {
                    // ProcessName has no extension, so adding ".exe" to both sides reduces this to
                    // a plain name comparison. A process whose properties throw, for example
                    // because it has exited, is skipped with the result still 0.
                    fileName = p.ProcessName;
                    fileName += ".exe";

                    if (fileName.Equals(processName + ".exe"))
                    {
                        if (p.SessionId == (int)activeSessionId)
                        {
                            // The result is 1 or 0 as an int. The loop stops at the first match in
                            // the active session.
                            boolExist = 1;
                            break;
                        }
                    }
                }
                catch
                {
                    boolExist = 0;
                }
            }

            return boolExist;
        }
	}
}
