/*
 * Contract that checks a Windows API error code to decide whether a reboot-with-auto-install
 * button is needed, and runs that reboot asynchronously.
 */
using System.Threading.Tasks;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.DriverMainOperationsErrorsViewModelServices
{
    public interface IAutoRebootDefiner
    {
        bool IsRebootWithAutoInstallButtonNeeded(int winApiErrorCode);
        Task<bool> ExecuteAutoRebootAsync();
    }
}
