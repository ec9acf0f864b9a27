/*
 * Cross-module event carrying a command-line argument array and an EventTarget.
 */
namespace WelbeLio.PubSub
{
    public class CommandLineParametersXME : WelbeLio.App.ICrossModuleEvent
    {
        public string[] CommandLineParameters { get; set; }

        public string EventTarget { get; set; }
    }
}
