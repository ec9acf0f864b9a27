/*
 * Cross-module event with LoadEvent and InitializedEvent flags alongside its EventTarget.
 */
namespace WelbeLio.PubSub
{
    public class PluginLoadXME : WelbeLio.App.ICrossModuleEvent
    {
        public string EventTarget { get; set; }
        public bool LoadEvent { get; set; }
        public bool InitializedEvent { get; set; } 
    }
}
