/*
 * Software data method enumeration; it declares no named members.
 */
namespace WelbeLio.APIs
{
    public enum SoftwareDataMethod
    {
    }
}
