/*
 * Cross-module event whose only property is its EventTarget string.
 */
namespace WelbeLio.PubSub
{
    public class QueryDataBaseStatusXME : WelbeLio.App.ICrossModuleEvent
    {
        public string EventTarget { get; set; }
    }
}
