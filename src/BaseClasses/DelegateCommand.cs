/*
 * Adapts a parameterless Action to ICommand; Execute ignores its parameter and calls the action.
 */
using System;
using System.Windows.Input;
using WelbeLio.StateManager;

namespace WelbeLio.BaseClasses
{
    /// <summary>
    /// Command that runs an action; it can always execute.
    /// </summary>
    public class DelegateCommand : ICommand
    {
        private readonly Action _execute;

        public DelegateCommand(Action execute, LockType lockType)
        {
            _execute = execute;
        }

        /// <summary>
        /// Handlers are discarded because CanExecute never changes, so this event would never be
        /// raised.
        /// </summary>
        public event EventHandler CanExecuteChanged { add { } remove { } }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            _execute();
        }
    }
}
