/*
 * ExecuteInstallAsync takes the device operation type and yields the exit code for the silent run.
 */
using System.Threading.Tasks;
using Installer.Core.Models.Enums;

namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.SilentMode.Helpers
{
    public interface ISilentModeInstaller
    {
        Task<WinExitCodes> ExecuteInstallAsync(DeviceOperationType deviceOperationType);
    }
}
