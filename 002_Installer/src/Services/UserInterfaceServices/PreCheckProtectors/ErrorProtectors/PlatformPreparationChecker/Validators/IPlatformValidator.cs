/*
 * Declares one platform readiness validator: an asynchronous check over device bundles, plus the
 * error-stage view model and the exit code to use when that check fails.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.ViewModels.InstallerStages;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker.Validators
{
    public interface IPlatformValidator
    {
        Task<bool> IsPlatformPreparedAsync(ICollection<DeviceDataBundle> devicesData);

        ErrorStageViewModel ViewModelOnFailure { get; }

        WinExitCodes ExitCodeOnError { get; }
    }
}
