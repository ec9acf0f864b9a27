/*
 * Logs messages by category and priority, with Flush for any pending entries.
 */
namespace WelbeLio.Logger
{
    public interface ILogger
    {
        void Log(string message, Category category, Priority priority);
        void Flush();
    }
}
