/*
 * Works like the parameterless async command, but passes a typed parameter to both the execute and
 * the can-execute delegates. The ICommand members cast the object parameter to T, so a parameter
 * of another type makes the cast throw. ExecuteAsync runs the delegate only when CanExecute(param)
 * holds, keeps the busy flag set while it awaits, and raises CanExecuteChanged afterwards.
 */
namespace Installer.MVVM.Common
{
    using System;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Models.Extensions;

    /// <summary>
    /// Async command with parameter.
    /// </summary>
    /// <typeparam name="T">Command parameter type.</typeparam>
    public sealed class AsyncCommand<T> : IAsyncCommand<T>
    {
        private readonly Func<T, Task> _execute;
        private readonly Func<T, bool> _canExecute;
        private readonly IExceptionHandler _exceptionHandler;
        /// <summary>
        /// One flag for the whole command: while any run is awaited, CanExecute is false for every
        /// parameter value.
        /// </summary>
        private bool _isTaskWorking;

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncCommand{T}"/> class.
        /// </summary>
        /// <param name="execute">Executable algorithm.</param>
        /// <param name="canExecute">Checkout algorithm for allowing execution.</param>
        /// <param name="exceptionHandler">Handler for exceptions.</param>
        public AsyncCommand(Func<T, Task> execute, Func<T, bool>? canExecute = null, IExceptionHandler? exceptionHandler = null)
        {
            _execute = execute;
            _canExecute = canExecute;
            _exceptionHandler = exceptionHandler;
        }

        /// <inheritdoc/>
        public event EventHandler? CanExecuteChanged;

        /// <inheritdoc/>
        public void OnCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        /// <inheritdoc/>
        public async Task ExecuteAsync(T param)
        {
            // A false result skips the delegate; CanExecuteChanged is still raised below.
            if (CanExecute(param) is true)
            {
                try
                {
                    _isTaskWorking = true;
                    // The same parameter that passed CanExecute is handed to the delegate.
                    await _execute(param);
                }
                finally
                {
                    // In finally, so a faulted delegate does not keep the command disabled; the
                    // exception still propagates.
                    _isTaskWorking = false;
                }
            }

            // Lets bound controls query CanExecute again now that the busy flag is cleared.
            OnCanExecuteChanged();
        }

        /// <inheritdoc/>
        public bool CanExecute(T param) => _isTaskWorking is false && (_canExecute?.Invoke(param) ?? true);

        /// <inheritdoc/>
        void ICommand.Execute(object parameter) => ExecuteAsync((T)parameter).FireAndForgetSafeAsync(_exceptionHandler);

        /// <inheritdoc/>
        bool ICommand.CanExecute(object parameter) => CanExecute((T)parameter);
    }
}
