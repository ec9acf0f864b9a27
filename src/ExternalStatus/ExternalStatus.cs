/*
 * Keeps a process-wide count of external programs launched, changed under a lock and only when the
 * host process is the shell, so IsExternalEXELaunched reports whether any launch is still open.
 */
using WelbeLio.APIs;
using WelbeLio.App;

namespace WelbeLio.ExternalStatus
{
    public class ExternalStatus
    {
        private static int _launchedExternalProgramNum = 0;
        private static object _objForLock = new object();

        public static void SetExternalFlag(bool bStatus)
        {
            if (AppCore.HostProcess == VCHostProcess.PELVOVANShell)
            {
                lock (_objForLock)
                {
                    if (bStatus)
                    {
                        _launchedExternalProgramNum++;
                    }
                    else
                    {
                        _launchedExternalProgramNum--;
                    }
                }
            }
        }

        public static bool IsExternalEXELaunched()
        {
            // The read takes no lock, and a count of zero or below reads as false.
            return (_launchedExternalProgramNum > 0);
        }
    }
}
