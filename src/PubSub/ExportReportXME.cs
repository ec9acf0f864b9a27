/*
 * Cross-module event carrying a report number, an HTML file path and an EventTarget.
 */
namespace WelbeLio.PubSub
{
    public class ExportReportXME : WelbeLio.App.ICrossModuleEvent
    {
        public int reportNumber { get; set; }
        public string htmlFilePath { get; set; }

        public string EventTarget { get; set; }
    }
}
