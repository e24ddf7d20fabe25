using System.Threading.Tasks;
using System.Windows.Input;

namespace Installer.MVVM.Common
{
    /// <summary>
    /// The awaitable command shape again, with a typed parameter instead of object.
    /// </summary>
    public interface IAsyncCommand<T> : ICommand
    {
        Task ExecuteAsync(T param);

        bool CanExecute(T param);

        void OnCanExecuteChanged();
    }
}
