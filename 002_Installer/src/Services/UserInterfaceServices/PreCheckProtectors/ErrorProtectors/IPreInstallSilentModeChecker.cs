/*
 * Declares the silent-mode pre-install check over devices. The task returns nothing, so any
 * failure is read afterwards from the nullable ExitCodeOnFailure.
 */
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors
{
    public interface IPreInstallSilentModeChecker
    {
        WinExitCodes? ExitCodeOnFailure { get; }

        Task StartCheckingInSilentAsync(ICollection<DeviceDataBundle> devicesToCheck);
    }
}
