using System.Threading;

namespace WelbeLio.StateManager
{
    /// <summary>
    /// Guards the MEF container while a plug-in is loaded into it.
    /// </summary>
    public class StateManager
    {
        private readonly ManualResetEvent _mefContainerLock = new ManualResetEvent(true);
        private readonly object _sync = new object();
        private object _owner;

        /// <summary>
        /// Signaled while nobody holds the MEF container.
        /// </summary>
        public WaitHandle MEFContainerLock { get { return _mefContainerLock; } }

        /// <summary>
        /// Takes the container for owner when it is free or already owner's; null releases it.
        /// </summary>
        public bool LockMEFContainer(object owner)
        {
            lock (_sync)
            {
                if (owner == null)
                {
                    _owner = null;
                    _mefContainerLock.Set();
                    return true;
                }
                if (_owner != null && _owner != owner)
                {
                    return false;
                }
                _owner = owner;
                _mefContainerLock.Reset();
                return true;
            }
        }
    }
}
