namespace Installer.Services.ApplicationServices.AppExitCodeSelector
{
    using System;
    using Core.Models.Enums;
    using Core.Utilities.Logging;

    /// <summary>
    /// Service for selecting proper exit code.
    /// </summary>
    public class AppExitCodeSelector : IAppExitCodeSelector
    {
        private readonly IMupModeEnableChecker _mupModeEnableChecker;

        /// <summary>
        /// Initializes a new instance of the <see cref="AppExitCodeSelector"/> class.
        /// </summary>
        /// <param name="mupModeEnableChecker">Mup mode checking service.</param>
        public AppExitCodeSelector(IMupModeEnableChecker mupModeEnableChecker)
        {
            _mupModeEnableChecker = mupModeEnableChecker ?? throw new ArgumentNullException(nameof(mupModeEnableChecker));
        }

        /// <summary>
        /// Get final exit code based on current work mode.
        /// </summary>
        /// <param name="exitCode">Basic exit code.</param>
        /// <returns>Exit code.</returns>
        public int GetExitCode(WinExitCodes exitCode)
        {
            // IsEnabled returns null when its own check fails; that counts as disabled here, so
            // the plain Windows code is returned.
            if (_mupModeEnableChecker.IsEnabled() is true)
            {
                return (int)ParseWinToMupExitCode(exitCode);
            }

            return (int)exitCode;
        }

        /// <summary>
        /// Several Windows codes share one managed-update code, e.g. REBOOT_REQUIRED and SUCCESS
        /// both map to SUCCESS.
        /// </summary>
        private static MupExitCodes ParseWinToMupExitCode(WinExitCodes exitCode) => exitCode switch
        {
            WinExitCodes.SUCCESS => MupExitCodes.SUCCESS,
            WinExitCodes.AppClosedByException => MupExitCodes.UNKNOWN_OPTION,
            WinExitCodes.InstallerDuplicated => MupExitCodes.InstallerDuplicated,
            WinExitCodes.AppClosedBySystem => MupExitCodes.InstallerDuplicated,
            WinExitCodes.ERROR_BAD_COMMAND => MupExitCodes.UNKNOWN_OPTION,
            WinExitCodes.CLOSED_BY_USER => MupExitCodes.InstallerInstallationCanceledByUser,
            WinExitCodes.REBOOT_REQUIRED => MupExitCodes.SUCCESS,
            WinExitCodes.ERROR => MupExitCodes.UNKNOWN_OPTION,
            WinExitCodes.INSUFFICIENT_DISK_SPACE => MupExitCodes.PLATFORM_UNSUPPORTED,
            WinExitCodes.PLATFORM_UNSUPPORTED => MupExitCodes.PLATFORM_UNSUPPORTED,
            WinExitCodes.MaxRetiresReached => MupExitCodes.UninstallationBlockedByOperatingSystem,
            WinExitCodes.BadInternetConnectionOrCdnIsDown => MupExitCodes.UninstallationBlockedByOperatingSystem,
            _ => LogWrongParsingCodeAndReturnGeneralError(exitCode),
        };

        /// <summary>
        /// Reached by any WinExitCodes value not listed above; it logs and returns a general error
        /// instead of throwing, since it runs while the app shuts down.
        /// </summary>
        private static MupExitCodes LogWrongParsingCodeAndReturnGeneralError(WinExitCodes exitCode)
        {
            Logger.Error($"Problem with parsing win exit code to mup exit code. \"{exitCode}\" is not supported by parser.");
            return MupExitCodes.UNKNOWN_OPTION;
        }
    }
}
