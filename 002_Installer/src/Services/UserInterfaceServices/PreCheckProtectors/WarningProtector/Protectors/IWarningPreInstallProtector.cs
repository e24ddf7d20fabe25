/*
 * Declares one warning protector: an asynchronous broken-protection check over devices, a factory
 * for the model that describes the break, and the exception type and exit code used when
 * installation cannot continue.
 */
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Models.InstallationStages;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.WarningProtector.Protectors
{
    public interface IWarningPreInstallProtector
    {
        Task<bool> IsProtectionBrokenAsync(ICollection<DeviceDataBundle> devicesToCheck);

        PreProtectionBrokenModel CreateProtectorModel();

        HandledExceptionType ExceptionTypeWhenCannotContinue { get; }

        WinExitCodes ExitCodeWhenError { get; }
    }
}
