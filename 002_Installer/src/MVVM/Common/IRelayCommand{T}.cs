using System.Windows.Input;

namespace Installer.MVVM.Common
{
    /// <summary>
    /// An ICommand whose CanExecute and Execute overloads are typed to T.
    /// </summary>
    public interface IRelayCommand<T> : ICommand
    {
        bool CanExecute(T parameter);

        void Execute(T parameter);
    }
}
