/*
 * Log priority, declared in ascending order from None to High.
 */
namespace WelbeLio.Logger
{
    public enum Priority
    {
        None,
        Low,
        Normal,
        High
    }
}
