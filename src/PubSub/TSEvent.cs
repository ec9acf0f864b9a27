/*
 * Cross-module event carrying a WPF Visibility value for an item.
 */
using System.Windows;

namespace WelbeLio.PubSub
{
    public class TSEvent : WelbeLio.App.ICrossModuleEvent
    {
        public string EventTarget { get; set; }

        public Visibility ItemVisibility { get; set; }
    }
}
