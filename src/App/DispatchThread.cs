/*
 * Thread a cross-module subscriber runs on: the caller's, the UI's, or a background thread.
 */
namespace WelbeLio.App
{
    public enum DispatchThread
    {
        SameAsCallingThread,
        UIThread,
        BackgroundThread
    }
}
