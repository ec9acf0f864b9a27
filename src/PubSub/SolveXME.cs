/*
 * Cross-module event whose only property is its EventTarget string.
 */
namespace WelbeLio.PubSub
{
    public class SolveXME : WelbeLio.App.ICrossModuleEvent
    {
        public string EventTarget { get; set; }
    }
}
