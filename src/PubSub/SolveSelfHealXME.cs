/*
 * Cross-module event carrying an INavigationManager reference alongside its EventTarget.
 */
using WelbeLio.App;

namespace WelbeLio.PubSub
{
    public class SolveSelfHealXME : WelbeLio.App.ICrossModuleEvent
    {
        public string EventTarget { get; set; }
        public INavigationManager NavigationManager { get; set; }
    }
}
