/*
 * Stand-in for VGOPERA, the COM interop of the notification service that VGNotification drives.
 * Notifications are kept in a process-wide table under a new id; an id the table does not hold
 * gives a COMException, as the service does for a notification it no longer has.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace VGOPERA
{
    public interface IVAIOGateNotifications
    {
        int GetStatus(string strNotificationId, out int iNumberOfDisplays, out int iNumberOfClicks);

        int RemoveNotification(string strNotificationId);

        int AddNotification(string strApplication, string strMessageText, ref string strIconUrl,
            ref string strTargetOperation, ref string strTargetFile, ref string strTargetParameters,
            ref string strTargetDirectory, ref int iTargetDisplay, ref int iNumberOfDisplays,
            ref DateTime BeginDate, ref DateTime EndDate, bool bEndOnClick,
            int iMinNumberOfSecondsBetweenDisplays, int iMinNumberOfRebootsBetweenDisplays, int iPriority,
            out string strNotificationId);
    }

    public class PELVOVANGateNotifications : IVAIOGateNotifications
    {
        private const int E_INVALIDARG = unchecked((int)0x80070057);

        private static readonly Dictionary<string, string> _notifications = new Dictionary<string, string>();

        public int GetStatus(string strNotificationId, out int iNumberOfDisplays, out int iNumberOfClicks)
        {
            lock (_notifications)
            {
                if (strNotificationId == null || !_notifications.ContainsKey(strNotificationId))
                {
                    throw new COMException("Unknown notification " + strNotificationId, E_INVALIDARG);
                }
            }
            iNumberOfDisplays = 0;
            iNumberOfClicks = 0;
            return 0;
        }

        public int RemoveNotification(string strNotificationId)
        {
            lock (_notifications)
            {
                if (strNotificationId == null || !_notifications.Remove(strNotificationId))
                {
                    throw new COMException("Unknown notification " + strNotificationId, E_INVALIDARG);
                }
            }
            return 0;
        }

        public int AddNotification(string strApplication, string strMessageText, ref string strIconUrl,
            ref string strTargetOperation, ref string strTargetFile, ref string strTargetParameters,
            ref string strTargetDirectory, ref int iTargetDisplay, ref int iNumberOfDisplays,
            ref DateTime BeginDate, ref DateTime EndDate, bool bEndOnClick,
            int iMinNumberOfSecondsBetweenDisplays, int iMinNumberOfRebootsBetweenDisplays, int iPriority,
            out string strNotificationId)
        {
            strNotificationId = Guid.NewGuid().ToString("B");
            lock (_notifications)
            {
                _notifications.Add(strNotificationId, strMessageText);
            }
            return 0;
        }
    }
}
