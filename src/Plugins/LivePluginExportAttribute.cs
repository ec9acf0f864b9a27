using System;
using System.ComponentModel.Composition;
using System.Security.Permissions;

namespace WelbeLio.Plugins
{
    [MetadataAttribute]
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class LivePluginExportAttribute : ExportAttribute
    {
        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="hubId">The hub the live plugin belongs to.</param>
        /// <param name="uiPriority">The display priority of the live plugin.</param>
        public LivePluginExportAttribute(string hubId, int uiPriority)
            : base(typeof(ILivePlugin))
        {
            HubId = hubId;
            UIPriority = uiPriority;
        }

        public string HubId { get; set; }
        public int UIPriority { get; set; }
    }
}
