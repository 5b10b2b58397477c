using System;
using System.Windows.Input;

namespace Velrinex.Client.Common.Utility;

/// <summary>
///     A command whose sole purpose is to
///     relay its functionality to other
///     objects by invoking delegates. The
///     default return value for the CanExecute
///     method is 'true'.
/// </summary>
public class RelayCommand : ICommand
{
#region Fields

    /// <summary>
    ///     Can exec function
    /// </summary>
    private readonly Func<bool> _canExecute;

    /// <summary>
    ///     execute action
    /// </summary>
    private readonly Action _execute;

    /// <summary>
    ///     Execute function
    /// </summary>
    private readonly Action<object> _executeF;

#endregion

#region Constructors

    /// <summary>
    ///     Initializes a new instance of <see cref="RelayCommand" />.
    /// </summary>
    /// <param name="execute">The execution logic.</param>
    public RelayCommand(Action execute) : this(execute, null)
    {
    }

    /// <summary>
    ///     Initializes a new instance of <see cref="RelayCommand" />.
    /// </summary>
    /// <param name="execute">Execution function</param>
    /// <param name="canExecute">Can execute function</param>
    public RelayCommand(Action execute, Func<bool> canExecute)
    {
        // Each constructor rejects null, so each instance holds either _execute or _executeF,
        // never neither.
        if (execute == null)
        {
            throw new ArgumentNullException(nameof(execute));
        }

        _execute = execute;
        _canExecute = canExecute;
    }

    /// <summary>
    ///     Initializes a new instance of <see cref="RelayCommand" />.
    /// </summary>
    /// <param name="execute">Execution function</param>
    /// <param name="canExecute">Can execute function</param>
    public RelayCommand(Action<object> execute, Func<bool> canExecute)
    {
        if (execute == null)
        {
            throw new ArgumentNullException(nameof(execute));
        }

        // _execute stays null here, which makes Execute fall through to this parameter-taking
        // action.
        _executeF = execute;
        _canExecute = canExecute;
    }

#endregion

#region ICommand Members

#region CanExecute

    /// <summary>
    ///     Defines the method that determines whether the command can execute in its current state.
    /// </summary>
    /// <param name="parameter">
    ///     This parameter will always be ignored.
    /// </param>
    /// <returns>
    ///     true if this command can be executed; otherwise, false.
    /// </returns>
    public bool CanExecute(object parameter)
    {
        // With no check supplied, the command is always enabled.
        if (_canExecute == null)
        {
            return true;
        }

        // The command parameter is not passed to the check, so enablement cannot depend on it.
        return _canExecute();
    }

    /// <summary>
    ///     Occurs when changes occur that affect whether or not
    ///     the command should execute.
    /// </summary>
    public event EventHandler CanExecuteChanged;
#endregion

#region Execute

    /// <summary>
    ///     Defines the method to be called when the command is invoked.
    /// </summary>
    /// <param name="parameter">
    ///     Passed to the execute function that takes an argument.
    /// </param>
    public void Execute(object parameter)
    {
        // The parameterless action wins when set, and the parameter is then discarded.
        if (_execute != null)
        {
            _execute();
        }
        else
        {
            var executeF = _executeF;
            if (executeF != null)
            {
                executeF(parameter);
            }
        }
    }
#endregion
#endregion

#region Methods

    /// <summary>
    ///     Raises the CanExecuteChanged event.
    /// </summary>
    public void RaiseCanExecuteChanged()
    {
        // The handler list is copied into a local first, so an unsubscribe between the null check
        // and the call cannot cause a null dereference.
        var canExecuteChanged = CanExecuteChanged;
        if (canExecuteChanged != null)
        {
            // This method is the only place the event is raised. Bound controls re-query
            // CanExecute only when it is called.
            canExecuteChanged(this, EventArgs.Empty);
        }
    }
#endregion
}
