/*
 * Cross-module event with no data beyond its EventTarget string.
 */
namespace WelbeLio.PubSub
{
    public class QueryConfigSettingXME : WelbeLio.App.ICrossModuleEvent
    {
        public string EventTarget { get; set; }
    }
}
