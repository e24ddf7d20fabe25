namespace Installer.MVVM.Common
{
    using System;
    using System.Diagnostics;
    using System.Windows.Input;

    /// <summary>
    /// Stand inherits of ICommand.
    /// </summary>
    public class RelayCommand : IRelayCommand
    {
        private readonly Action _execute;
        /// <summary>
        /// Null means the command is always executable.
        /// </summary>
        private readonly Func<bool>? _canExecute;

        /// <summary>
        /// Initializes a new instance of the <see cref="RelayCommand"/> class.
        /// </summary>
        /// <param name="execute">Execute algorithm.</param>
        /// <param name="canExecute">Can execute check algorithm.</param>
        public RelayCommand(Action execute, Func<bool>? canExecute = null)
        {
            _execute = execute ?? throw new ArgumentException(nameof(execute));
            _canExecute = canExecute;
        }

        /// <inheritdoc/>
        public event EventHandler? CanExecuteChanged
        {
            // WPF raises RequerySuggested on its own when input or focus changes, so the command
            // needs no manual raise method.
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public bool CanExecute() => _canExecute is null || _canExecute();

        /// <inheritdoc/>
        public void Execute() => _execute();

        /// <inheritdoc/>
        bool ICommand.CanExecute(object parameter) => CanExecute();

        /// <inheritdoc/>
        void ICommand.Execute(object parameter) => _execute();
    }
}
