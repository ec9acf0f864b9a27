/*
 * Shell state enumeration; it declares no named members.
 */
namespace WelbeLio.BaseClasses
{
    public enum ShellState
    {
    }
}
