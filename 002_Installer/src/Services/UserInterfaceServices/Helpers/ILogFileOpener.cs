/*
 * Declares a parameterless asynchronous call that opens the log file.
 */
using System.Threading.Tasks;

namespace Installer.Services.UserInterfaceServices.Helpers
{
    public interface ILogFileOpener
    {
        Task OpenLogFileAsync();
    }
}
