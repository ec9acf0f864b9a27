/*
 * Decides whether Windows is version 10 or later from CurrentMajorVersionNumber, reading the HKLM
 * key read-only.
 */
using Microsoft.Win32;

namespace WelbeLio.Utilities
{
    public class VCCommonFunc
    {
        private const string WIN_VERSION_KEY = @"SOFTWARE\Microsoft\Windows NT\CurrentVersion";
        private const string MAJOR_VERSION = "CurrentMajorVersionNumber";

        public bool IsWin10orLaterSystem()
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(WIN_VERSION_KEY, false))
            {
                object major = key == null ? null : key.GetValue(MAJOR_VERSION);
                // A missing key, a missing value, or a value that is not a DWORD (and so not boxed
                // as int) gives false.
                return major is int && (int)major >= 10;
            }
        }
    }
}
