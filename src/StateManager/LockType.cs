/*
 * Lock type whose only member, None, is what DelegateCommand callers pass.
 */
namespace WelbeLio.StateManager
{
    public enum LockType
    {
        None
    }
}
