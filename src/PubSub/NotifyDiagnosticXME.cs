/*
 * Event type for the ICrossModuleEvent contract, carrying one settable EventTarget string.
 */
using System.ComponentModel.Composition;
using WelbeLio.App;

namespace WelbeLio.PubSub
{
    public class NotifyDiagnosticXME : ICrossModuleEvent
    {
        public string EventTarget { get; set; }
    }
}
