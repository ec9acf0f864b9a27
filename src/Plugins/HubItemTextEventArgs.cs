/*
 * Resource keys for a hub item's new title and new description.
 */
using System;

namespace WelbeLio.Plugins
{
    public class HubItemTextEventArgs : EventArgs
    {
        public string TitleKey { get; set; }
        public string DescriptionKey { get; set; }
    }
}
