/*
 * Notification kind enumeration; it declares no named members.
 */
namespace WelbeLio.APIs
{
    public enum NotificationType
    {
    }
}
