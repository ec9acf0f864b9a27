/*
 * Cross-module event whose only property is its EventTarget string.
 */
namespace WelbeLio.PubSub
{
    public class LearnXME : WelbeLio.App.ICrossModuleEvent
    {
        public string EventTarget { get; set; }
    }
}
