using System.Threading.Tasks;
using System.Windows.Input;

namespace Installer.MVVM.Common
{
    /// <summary>
    /// An ICommand whose work can be awaited and which takes no parameter.
    /// </summary>
    public interface IAsyncCommand : ICommand
    {
        Task ExecuteAsync();

        bool CanExecute();

        void OnCanExecuteChanged();
    }
}
