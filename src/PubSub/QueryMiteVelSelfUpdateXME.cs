/*
 * Cross-module event that carries nothing except its EventTarget string.
 */
namespace WelbeLio.PubSub
{
    public class QueryMiteVelSelfUpdateXME : WelbeLio.App.ICrossModuleEvent
    {
        public string EventTarget { get; set; }
    }
}
