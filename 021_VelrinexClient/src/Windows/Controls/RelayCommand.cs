using System;
using System.Windows.Input;

namespace Velrinex.Client.Windows.Controls
{
    /// <summary>
    /// A command whose sole purpose is to 
    /// relay its functionality to other
    /// objects by invoking delegates. The
    /// default return value for the CanExecute
    /// method is 'true'.
    /// </summary>
    public class RelayCommand : ICommand
    {
        #region Fields

        readonly Action _execute = null;
        readonly Func<bool> _canExecute = null;
        readonly Action<object> _execute1 = null;
        #endregion // Fields

        #region Constructors

        /// <summary>
        /// Creates a new command that can always execute.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        public RelayCommand(Action execute)
            : this(execute, null)
        {
        }

        /// <summary>
        /// Creates a new command.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        /// <param name="canExecute">The execution status logic.</param>
        public RelayCommand(Action execute, Func<bool> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// Passes the command parameter to the action; canExecute may be null and then always
        /// allows execution.
        /// </summary>
        public RelayCommand(Action<object> execute, Func<bool> canExecute)
        {
            if (execute == null)
                throw new ArgumentNullException("execute");

            _execute1 = execute;
            _canExecute = canExecute;
        }
        #endregion // Constructors

        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            if (_canExecute == null)
            {
                return true;
            }

            // Evaluated on each query, so the result can change without recreating the command.
            return _canExecute();
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// Exactly one delegate is set, depending on the constructor used; the parameterless action
        /// takes priority and the parameter is ignored for it.
        /// </summary>
        public void Execute(object parameter)
        {
            if (_execute != null)
            {
                _execute();
                return;
            }
            if (_execute1 != null)
            {
                _execute1(parameter);
                return;
            }
        }

        /// <summary>
        /// CanExecute is re-queried only when this is raised, so callers must invoke it after state
        /// that affects the predicate changes.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
        #endregion // ICommand Members
    }
}
