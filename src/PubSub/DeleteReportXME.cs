/*
 * Cross-module event carrying a report number and an EventTarget string.
 */
namespace WelbeLio.PubSub
{
    public class DeleteReportXME : WelbeLio.App.ICrossModuleEvent
    {
        public int reportNumber { get; set; }
        public string EventTarget { get; set; }
    }
}
