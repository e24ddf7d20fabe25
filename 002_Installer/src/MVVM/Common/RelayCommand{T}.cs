namespace Installer.MVVM.Common
{
    using System;
    using System.Diagnostics;
    using System.Diagnostics.CodeAnalysis;
    using System.Windows.Input;

    /// <summary>
    /// Stand inherits of ICommand.
    /// </summary>
    /// <typeparam name="T">Command param type.</typeparam>
    [SuppressMessage("Design", "CA1063", Justification = "False-positive")]
    public sealed class RelayCommand<T> : IRelayCommand<T>
    {
        private readonly Action<T> _execute;
        /// <summary>
        /// Null means every parameter is accepted.
        /// </summary>
        private readonly Predicate<T>? _canExecute;

        /// <summary>
        /// Initializes a new instance of the <see cref="RelayCommand{T}"/> class.
        /// </summary>
        /// <param name="execute">Execute algorithm.</param>
        public RelayCommand(Action<T> execute)
            : this(execute, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="RelayCommand{T}"/> class.
        /// </summary>
        /// <param name="execute">Execute algorithm.</param>
        /// <param name="canExecute">Can execute check algorithm.</param>
        public RelayCommand(Action<T> execute, Predicate<T>? canExecute)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        /// <inheritdoc/>
        public event EventHandler? CanExecuteChanged
        {
            // CanExecute is re-queried by WPF through CommandManager on input and focus changes.
            add => CommandManager.RequerySuggested += value;
            remove => CommandManager.RequerySuggested -= value;
        }

        /// <inheritdoc/>
        [DebuggerStepThrough]
        public void Execute(T parameter)
        {
            // The typed Execute checks CanExecute itself; the ICommand path runs _execute directly
            // and relies on WPF having checked it.
            if (CanExecute(parameter) is true)
            {
                _execute(parameter);
            }
        }

        /// <inheritdoc/>
        public bool CanExecute(T parameter) => _canExecute?.Invoke(parameter) ?? true;

        /// <inheritdoc/>
        bool ICommand.CanExecute(object parameter) => _canExecute is null || _canExecute((T)parameter);

        /// <inheritdoc/>
        void ICommand.Execute(object parameter) => _execute((T)parameter);
    }
}
