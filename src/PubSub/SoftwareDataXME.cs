/*
 * Cross-module event describing one software record: its history category, group, name, install
 * method, install time, link text and Uri, an untyped custom data array, and several text fields.
 */
using System;
using WelbeLio.APIs;

namespace WelbeLio.PubSub
{
    public class SoftwareDataXME : WelbeLio.App.ICrossModuleEvent
    {
        public HistoryCategory Category { get; set; }

        public SoftwareDataGroup Group { get; set; }

        public string Name { get; set; }

        public SoftwareDataMethod InstalledMethod { get; set; }

        /// <summary>
        /// Size, Status and ErrorCode are plain strings, so any formatting or parsing is left to
        /// the publishers and subscribers.
        /// </summary>
        public string Size { get; set; }

        public string Status { get; set; }

        public string ErrorCode { get; set; }

        public string Description { get; set; }

        public string LinkText { get; set; }

        public Uri LinkUrl { get; set; }

        public DateTime Installed { get; set; }

        public object[] CustomData { get; set; }
        public string EventTarget { get; set; }
    }
}
