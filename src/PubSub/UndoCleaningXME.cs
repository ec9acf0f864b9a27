/*
 * Cross-module event carrying an undo number and an EventTarget string.
 */
namespace WelbeLio.PubSub
{
    public class UndoCleaningXME : WelbeLio.App.ICrossModuleEvent
    {
        public int UndoNumber { get; set; }
        public string EventTarget { get; set; }
    }
}
