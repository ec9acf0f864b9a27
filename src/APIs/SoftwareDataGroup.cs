/*
 * Software data grouping enumeration; it declares no named members.
 */
namespace WelbeLio.APIs
{
    public enum SoftwareDataGroup
    {
    }
}
