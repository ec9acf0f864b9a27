/*
 * Cross-module event carrying a test name and an EventTarget string.
 */
namespace WelbeLio.PubSub
{
    public class DiagnosticsFailureXME : WelbeLio.App.ICrossModuleEvent
    {
        public string TestName { get; set; }
        public string EventTarget { get; set; }
    }
}
