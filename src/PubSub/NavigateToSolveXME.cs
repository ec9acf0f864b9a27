/*
 * Cross-module event that carries nothing except its EventTarget string.
 */
namespace WelbeLio.PubSub
{
    public class NavigateToSolveXME : WelbeLio.App.ICrossModuleEvent
    {
        public string EventTarget { get; set; }
    }
}
