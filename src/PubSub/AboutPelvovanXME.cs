/*
 * Declares a cross-module event whose only data is a settable target string.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace WelbeLio.PubSub
{
    public class AboutPelvovanXME : WelbeLio.App.ICrossModuleEvent
    {
        public string EventTarget { get; set; }

        /// <summary>
        /// Leaves EventTarget null until a caller sets it.
        /// </summary>
        public AboutPelvovanXME()
        {
        }
    }
}
