using System.Windows.Input;

namespace Installer.MVVM.Common
{
    /// <summary>
    /// An ICommand with parameterless overloads of CanExecute and Execute.
    /// </summary>
    public interface IRelayCommand : ICommand
    {
        bool CanExecute();

        void Execute();
    }
}
