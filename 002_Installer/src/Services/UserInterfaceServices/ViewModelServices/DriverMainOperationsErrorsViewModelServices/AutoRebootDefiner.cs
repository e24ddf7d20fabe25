/*
 * Decides whether the error screen offers a reboot-and-auto-install button, and performs that
 * reboot. The button check compares the Windows error code with a fixed list. The reboot first
 * schedules a run-once startup task that resumes installation in AutoInstall mode with the
 * "/unsigned" argument. Only if that scheduling reports success does it close the app with
 * REBOOT_REQUIRED. Both methods log failures and return false.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Utilities.Logging;
using Installer.Services.ApplicationServices.AppCloser;
using Installer.Services.UserInterfaceServices.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.DriverMainOperationsErrorsViewModelServices
{
    public class AutoRebootDefiner : IAutoRebootDefiner
    {
        private readonly IAppCloser _appCloser;
        private readonly ISystemStartupConfigurator _systemStartupConfigurator;
        /// <summary>
        /// These codes are also keys in the description table of
        /// ErrorModelWithWinCodeDescriptionCreator. A code added here without a matching entry
        /// shows the button next to the generic description.
        /// </summary>
        private static readonly ICollection<int> ErrorsHandledByAutoReboot = new List<int> { 1072, -536870377 };

        public AutoRebootDefiner(IAppCloser appCloser, ISystemStartupConfigurator systemStartupConfigurator)
        {
            _appCloser = appCloser ?? throw new ArgumentNullException(nameof(appCloser));
            _systemStartupConfigurator = systemStartupConfigurator ?? throw new ArgumentNullException(nameof(systemStartupConfigurator));
        }

        public bool IsRebootWithAutoInstallButtonNeeded(int winApiErrorCode)
        {
            try
            {
                // Exact integer match; any code not in the list, including zero, returns false.
                if (ErrorsHandledByAutoReboot.Any(t => t.Equals(winApiErrorCode)))
                    return true;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while defining if auto-reboot button is needed.");
            }
            return false;
        }

        public async Task<bool> ExecuteAutoRebootAsync()
        {
            try
            {
                // ConfigureAwait(true) resumes on the captured synchronization context, so the
                // close call below runs on the context that started the await.
                var result = await _systemStartupConfigurator
                    .ConfigureRunOnceTaskForAutoInstallAsync(DeviceOperationType.AutoInstall, Constants.AutoInstallMode_InstallationStage_StartInstallation, new[] { "/unsigned" }).ConfigureAwait(true);
                if (result)
                {
                    // Runs only after the startup task is reported as configured, so the app is
                    // not closed for a reboot unless resumption was scheduled. A false result
                    // falls through and returns false without closing.
                    _appCloser.CloseApp(true, WinExitCodes.REBOOT_REQUIRED, true);
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while executing automatic reboot.");
            }
            return false;
        }
    }
}
