/*
 * Wraps a parameterless asynchronous delegate as a WPF ICommand that refuses to run again while a
 * run is still in progress. ICommand.Execute calls ExecuteAsync and hands the returned task to
 * FireAndForgetSafeAsync together with the optional exception handler. ExecuteAsync checks
 * CanExecute, sets the busy flag around the awaited delegate and clears it in finally, then raises
 * CanExecuteChanged.
 */
namespace Installer.MVVM.Common
{
    using System;
    using System.Diagnostics;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Models.Extensions;

    /// <summary>
    /// Async command for UI without parameter.
    /// </summary>
    public sealed class AsyncCommand : IAsyncCommand
    {
        private readonly Func<Task> _execute;

        private readonly Func<bool> _canExecute;

        private readonly IExceptionHandler _exceptionHandler;

        /// <summary>
        /// Busy flag: while it is true, CanExecute returns false whatever the delegate says, so an
        /// Execute issued during an awaited run is skipped.
        /// </summary>
        private bool _isTaskWorking;

        /// <summary>
        /// Initializes a new instance of the <see cref="AsyncCommand"/> class.
        /// </summary>
        /// <param name="execute">Executable algorithm.</param>
        /// <param name="canExecute">Checkout algorithm for allowing execution.</param>
        /// <param name="exceptionHandler">Handler for exceptions.</param>
        public AsyncCommand(Func<Task> execute, Func<bool>? canExecute = null, IExceptionHandler? exceptionHandler = null)
        {
            _execute = execute;
            _canExecute = canExecute;
            _exceptionHandler = exceptionHandler;
        }

        /// <inheritdoc/>
        public event EventHandler? CanExecuteChanged;

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public bool CanExecute() => _isTaskWorking is false && (_canExecute?.Invoke() ?? true);

        /// <inheritdoc/>
        public async Task ExecuteAsync()
        {
            // When this is false the delegate is skipped, but CanExecuteChanged below still fires.
            if (CanExecute() is true)
            {
                try
                {
                    _isTaskWorking = true;
                    await _execute();
                }
                finally
                {
                    // Cleared in finally so that a throwing delegate does not leave the command
                    // disabled; the exception still reaches the caller.
                    _isTaskWorking = false;
                }
            }

            // Raised after every call, whether it ran or was skipped, so bound controls query
            // CanExecute again once the busy flag is cleared.
            OnCanExecuteChanged();
        }

        /// <inheritdoc/>
        public void OnCanExecuteChanged() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);

        /// <inheritdoc/>
        bool ICommand.CanExecute(object parameter) => CanExecute();

        /// <inheritdoc/>
        void ICommand.Execute(object parameter) => ExecuteAsync().FireAndForgetSafeAsync(_exceptionHandler);
    }
}
