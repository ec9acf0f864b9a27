/*
 * Reports whether Windows is in audit mode by reading the setup ImageState value under
 * HKEY_LOCAL_MACHINE.
 */
using System.ComponentModel.Composition;
using Microsoft.Win32;
using WelbeLio.Utilities;

namespace WelbeLio.AuditMode
{
  [Export(typeof (IAuditMode))]
  [PartCreationPolicy(CreationPolicy.Shared)]
  public class AuditMode : IAuditMode
  {
    private const string WIN_STATE_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Setup\State";
    private const string IMAGE_STATE = "ImageState";
    private const string IMAGE_STATE_COMPLETE = "IMAGE_STATE_COMPLETE";

    public bool IsInAuditMode()
    {
      bool isInAuditMode = false;
      try
      {
        using (RegistryKey key = Registry.LocalMachine.OpenSubKey(WIN_STATE_KEY, writable: false))
                if (key != null)
                {
                    var imageStateValue = key.GetValue(IMAGE_STATE).ToString();
                    // Any ImageState other than IMAGE_STATE_COMPLETE counts as audit mode. A
                    // missing value makes ToString throw, which the catch turns into false, as it
                    // does for any registry error.
                    isInAuditMode = imageStateValue != IMAGE_STATE_COMPLETE;
                }
                else
                    isInAuditMode = false;
            }
      catch
      {
        isInAuditMode = false;
      }

      return isInAuditMode;
    }
  }
}
