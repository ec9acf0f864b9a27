/*
 * Launches an application from a path, passing it a parameter string.
 */
namespace WelbeLio.ContextMenuLaunchApp
{
    public interface ILaunchApp
    {
        void LaunchApplication(string appPath, string appParameters);
    }
}
