/*
 * Cross-module event carrying an integer Options value, an EventPublisher string and an
 * EventTarget.
 */
using WelbeLio.App;

namespace WelbeLio.PubSub
{
    public class SystemTuneupXME : WelbeLio.App.ICrossModuleEvent
    {
        public string EventTarget { get; set; }
        public int Options { get; set; }
        public string EventPublisher { get; set; }
    }
}
