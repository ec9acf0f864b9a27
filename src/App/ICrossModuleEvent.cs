/*
 * Event passed between modules, tagged with a target string.
 */
namespace WelbeLio.App
{
    public interface ICrossModuleEvent
    {
        string EventTarget { get; set; }
    }
}
