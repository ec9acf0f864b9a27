/*
 * Defines command-name strings and a cross-module event that carries a command, a string
 * parameter, an untyped data object and an EventTarget.
 */
using System.Windows;

using WelbeLio.App;
using WelbeLio.Plugins;

namespace WelbeLio.PubSub
{
    /// <summary>
    /// Constant strings for CrossPluginCommandXME.Command. As consts, they are compiled into each
    /// assembly that uses them.
    /// </summary>
    public class CrossPluginCommands
    {
        public const string DISPLAY = "display";
        public const string ABOUT_VC = "ABOUT_VC"; //About PELVOVAN Care
        public const string PREMIUM_IOLO_ACTIVATED = "PREMIUM_IOLO_ACTIVATED";
        public const string QUERY_IOLO_CAN_RUN = "QUERY_IOLO_CAN_RUN";
        public const string FAILED_TO_CANCEL_PROGRESS = "FAILED_TO_CANCEL_PROGRESS";
    }

    public class CrossPluginCommandXME : WelbeLio.App.ICrossModuleEvent
    {
        public object Data { get; set; }
        public string Command { get; set; }
        public string Parameter { get; set; }
        public string EventTarget { get; set; }
    }
}
