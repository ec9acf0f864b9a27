/*
 * Holds the same data as the parameters of AddNotification in VGOPERA's IVAIOGateNotifications,
 * plus bForCurrentUserOnly, strDescriptionText and strDescriptionImage, which that method has no
 * parameter for.
 */
using System;

namespace WelbeLio.VGNotification
{
    /// <summary>
    /// What VGNotification hands to the notification service for one notification.
    /// </summary>
    public struct ConfigNotification
    {
        public string strApplication;
        public string strMessageText;
        public string strIconUrl;
        public string strTargetOperation;
        public string strTargetFile;
        public string strTargetParameters;
        public string strTargetDirectory;
        public int iTargetDisplay;
        public int iNumberOfDisplays;
        /// <summary>
        /// Because this is a struct, an unset BeginDate or EndDate is DateTime.MinValue and an
        /// unset string is null.
        /// </summary>
        public DateTime BeginDate;
        public DateTime EndDate;
        public bool bEndOnClick;
        public int iMinNumberOfSecondsBetweenDisplays;
        public int iMinNumberOfRebootsBetweenDisplays;
        public int iPriority;
        public bool bForCurrentUserOnly;
        public string strDescriptionText;
        public string strDescriptionImage;
    }
}
