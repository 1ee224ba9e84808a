/*
 * Wraps an asynchronous delegate as a WPF ICommand that will not start again while an earlier run
 * is still being awaited. CanExecute combines the running flag with the optional predicate.
 * CanExecuteChanged is raised at start and at finish, so bound controls disable and then
 * re-enable.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ZenneDex.Methods;

public sealed class AsyncRelayCommand : ICommand
{
    private readonly Func<bool>? _canExecute;
    private readonly Func<Task> _execute;

    private bool _isRunning;

    public AsyncRelayCommand(Func<Task> execute, Func<bool>? canExecute = null)
    {
        _execute = execute ?? throw new ArgumentNullException(nameof(execute));
        _canExecute = canExecute;
    }

    public bool CanExecute(object parameter)
    {
        return !_isRunning && (_canExecute?.Invoke() ?? true);
    }

    /// <summary>
    /// async void because ICommand.Execute returns void. The finally clears the flag even if the
    /// delegate throws. ConfigureAwait(true) resumes on the captured context, so the second event
    /// is raised on the UI thread.
    /// </summary>
    public async void Execute(object parameter)
    {
        if (!CanExecute(parameter)) return;

        try
        {
            _isRunning = true;
            RaiseCanExecuteChanged();
            await _execute().ConfigureAwait(true);
        }
        finally
        {
            _isRunning = false;
            RaiseCanExecuteChanged();
        }
    }

    public event EventHandler? CanExecuteChanged;

    public void RaiseCanExecuteChanged()
    {
        CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }
}
