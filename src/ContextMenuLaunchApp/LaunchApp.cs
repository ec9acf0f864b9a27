/*
 * Starts an external program through MEF's ILaunchApp export. The program runs hidden, with no
 * console window, in the caller's current directory; its standard output is not redirected, so
 * nothing is left unread.
 * Failures to start are swallowed, so callers get no success signal.
 */
using System.Diagnostics;
using System.ComponentModel.Composition;
using System.IO;

namespace WelbeLio.ContextMenuLaunchApp
{
    /// <summary>
    /// Launches applications with the current directory as their working directory.
    /// </summary>
    [Export(typeof(ILaunchApp))]
    public class LaunchApp : ILaunchApp
    {
        /// <summary>
        /// LaunchApp
        /// This method is used to launch an application.
        /// </summary>
        /// <param name="appPath">Path of the applicaiton to launch</param>
        /// <param name="appParameters">Arguments passed to the application</param>
        public void LaunchApplication(string appPath, string appParameters)
        {
            try
            {
                // Disposing the Process object only releases this side's handle; the started
                // program keeps running.
                using (Process process = new Process())
                {
                    ProcessStartInfo psI = new ProcessStartInfo(appPath);

                    psI.WorkingDirectory = Directory.GetCurrentDirectory();
                    psI.Arguments = appParameters;
                    // Shell execution is turned off because hiding the console window requires it.
                    psI.UseShellExecute = false;
                    psI.RedirectStandardOutput = false;
                    psI.CreateNoWindow = true;
                    psI.WindowStyle = ProcessWindowStyle.Hidden;
                    process.StartInfo = psI;
                    process.Start();
                }
            }
            catch
            {
                return;
            }
        }
    }
}
