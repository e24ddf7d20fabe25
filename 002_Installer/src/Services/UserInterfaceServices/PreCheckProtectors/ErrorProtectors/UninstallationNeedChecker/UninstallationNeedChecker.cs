using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Utilities.Logging;
using Installer.Models.StageHelpers;
using Installer.ViewModels;
using Installer.ViewModels.InstallerStages;

namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.UninstallationNeedChecker
{
    /// <summary>
    /// Compares the driver each device uses with the installer's driver for it. A newer driver in
    /// use has to be uninstalled first; when every device already uses the installer's version,
    /// only a start over is left. The overwrite switch skips this check.
    /// </summary>
    public class UninstallationNeedChecker : IUninstallationNeedChecker
    {
        private readonly IArgsParserService _argsParserService;

        public UninstallationNeedChecker(IArgsParserService argsParserService)
        {
            _argsParserService = argsParserService ?? throw new ArgumentNullException(nameof(argsParserService));
        }

        public string UiStatusBarMessage => Lang.CheckingDriverStep_CheckingInstalledDriversMsg;

        public BaseViewModel ViewModelOnFailure { get; private set; }

        public Task StartCheckingWithUIAsync(ICollection<DeviceDataBundle> devicesToCheck)
        {
            if (_argsParserService.ParsedSwitches.Overwrite)
            {
                return Task.CompletedTask;
            }

            var devicesWithNewerDriver = devicesToCheck.Where(d => d.InfUsedByDevice?.Version > d.MatchingInstallerInf.Version).ToList();
            if (devicesWithNewerDriver.Count > 0)
            {
                Logger.Warning($"{Constants.OlderDriverMessage} {Constants.DriverOverwriteMessage}");
                // Every device starts selected, so a single device, whose list is not shown, can
                // still be uninstalled.
                ViewModelOnFailure = new UninstallStageViewModel(devicesWithNewerDriver.Select(d => new DeviceToUninstall(d) { IsSelected = true }).ToList());
            }
            else if (devicesToCheck.Count > 0 && devicesToCheck.All(d => d.InfUsedByDevice?.Version != null && d.InfUsedByDevice.Version == d.MatchingInstallerInf.Version))
            {
                Logger.Warning($"{Constants.TheSameDriverIsInstalledMessage} {Constants.DriverOverwriteMessage}");
                ViewModelOnFailure = new StartOverInstallationStageViewModel(false, false);
            }

            return Task.CompletedTask;
        }
    }
}
