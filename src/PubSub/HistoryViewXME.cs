/*
 * Cross-module event with no data beyond its EventTarget string.
 */
namespace WelbeLio.PubSub
{
    public class HistoryViewXME : WelbeLio.App.ICrossModuleEvent
    {
        public string EventTarget { get; set; }
    }
}
