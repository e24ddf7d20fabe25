/*
 * Chooses the silent operation from the parsed switches. It uninstalls when the uninstall switch
 * is set; otherwise it runs a StartOver install in fresh mode or an Update install. Extra
 * components are installed only after a successful update. The mode needs no UI and reports that
 * closing is needed afterwards.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.SilentMode.Helpers;
using System.Threading.Tasks;

namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.SilentMode
{
    public sealed class SilentMode : ISilentMode
    {
        private readonly IArgsParserService _argsParserService;
        private readonly ISilentModeInstaller _silentModeInstaller;
        private readonly ISilentModeUninstaller _silentModeUninstaller;
        private readonly ISilentModeComponentsInstaller _silentModeComponentsInstaller;

        public SilentMode(IArgsParserService argsParserService,
                          ISilentModeUninstaller silentModeUninstaller,
                          ISilentModeInstaller silentModeInstaller,
                          ISilentModeComponentsInstaller silentModeComponentsInstaller
        )
        {
            _argsParserService = argsParserService;
            _silentModeUninstaller = silentModeUninstaller;
            _silentModeInstaller = silentModeInstaller;
            _silentModeComponentsInstaller = silentModeComponentsInstaller;
        }

        public bool MustBeExecuted => _argsParserService.ParsedSwitches.SilentMode;
        public bool NeedsUI => false;
        public bool AfterExecutionNeedsClosing => true;
        public string LogOnStartMessage => "Silent mode has been started.";
        public string LogOnSuccessMessage => "Silent mode has been successfully completed.";
        public string LogOnFailureMessage => "Silent mode failed.";

        public Task<WinExitCodes> ExecuteModeAsync()
        {
            // Uninstall takes precedence: when both the uninstall and fresh-mode switches are set,
            // only the uninstaller runs.
            return _argsParserService.ParsedSwitches.Uninstall
                ? _silentModeUninstaller.ExecuteUninstallAsync()
                : ExecuteInstallModeAsync();
        }

        private Task<WinExitCodes> ExecuteInstallModeAsync()
        {
            return _argsParserService.ParsedSwitches.SilentFreshMode
                ? ExecuteStartOverInstallAsync()
                : ExecuteUpdateInstallAsync();
        }

        private Task<WinExitCodes> ExecuteStartOverInstallAsync()
        {
            // A StartOver install never starts the component installer here.
            return _silentModeInstaller.ExecuteInstallAsync(DeviceOperationType.StartOver);
        }

        private async Task<WinExitCodes> ExecuteUpdateInstallAsync()
        {
            var result = await _silentModeInstaller.ExecuteInstallAsync(DeviceOperationType.Update).ConfigureAwait(false);
            // Components follow only when the update returned SUCCESS or REBOOT_REQUIRED, so a
            // reboot-requiring update also gets its components.
            if (result is WinExitCodes.SUCCESS or WinExitCodes.REBOOT_REQUIRED)
            {
                await _silentModeComponentsInstaller.InstallAsync().ConfigureAwait(false);
            }

            // The driver result is returned as it is; component failures are only logged by the
            // component installer and never change it.
            return result;
        }
    }
}
