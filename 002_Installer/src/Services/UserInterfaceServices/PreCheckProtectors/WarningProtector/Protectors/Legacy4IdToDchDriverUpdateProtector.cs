using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Models.InstallationStages;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.WarningProtector.Protectors
{
    /// <summary>
    /// Asks before an Intel legacy driver in use is replaced with the installer's DCH driver, as
    /// the update does; No leads to the error page of that update.
    /// </summary>
    public class Legacy4IdToDchDriverUpdateProtector : IWarningPreInstallProtector
    {
        public HandledExceptionType ExceptionTypeWhenCannotContinue => HandledExceptionType.DriverLegacy4IdToDchError;

        /// <summary>
        /// The exit code of the Legacy4IdToDch2IdDriverUpdateError page.
        /// </summary>
        public WinExitCodes ExitCodeWhenError => WinExitCodes.ERROR;

        public Task<bool> IsProtectionBrokenAsync(ICollection<DeviceDataBundle> devicesToCheck)
        {
            return Task.FromResult(devicesToCheck.Any(dev =>
                dev.InfUsedByDevice is DisplayInfFile infInUse && infInUse.IsLegacyInfFile() && infInUse.IsIntelManufacturer
                && dev.MatchingInstallerInf is DisplayInfFile matchingInf && !matchingInf.IsLegacyInfFile()));
        }

        public PreProtectionBrokenModel CreateProtectorModel()
        {
            return new PreProtectionBrokenModel
            {
                Header = Lang.ExceptionView_Legacy4IDToDCH2IDDriverUpdateWarningHeader,
                Description = Lang.ExceptionView_Legacy4IDToDCH2IDDriverUpdateWarningDescription,
                IsYesButtonVisible = true,
                IsNoButtonVisible = true
            };
        }
    }
}
