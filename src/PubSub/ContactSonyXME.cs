/*
 * Cross-module event whose only data is its EventTarget string.
 */
namespace WelbeLio.PubSub
{
    public class ContactSonyXME : WelbeLio.App.ICrossModuleEvent
    {
        public string EventTarget { get; set; }
    }
}
