/*
 * Cross-module event carrying a ShortTest flag and an EventTarget string.
 */
namespace WelbeLio.PubSub
{
    public class SeagateTestXME : WelbeLio.App.ICrossModuleEvent
    {
        public bool ShortTest { get; set; }
        public string EventTarget { get; set; }
    }
}
