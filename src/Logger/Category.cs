/*
 * Kind of a log entry: Debug, Warning or Exception.
 */
namespace WelbeLio.Logger
{
    public enum Category
    {
        Debug,
        Warning,
        Exception
    }
}
