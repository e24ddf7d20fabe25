/*
 * Performs a silent driver installation for the Update or StartOver operation. It reports
 * initialization to the status observers, checks the operation type and collects the supported
 * devices. It then asks the possibility checker whether installation may go ahead and, if so, runs
 * the behaviour executor and converts its result to an exit code. When the checker objects, its
 * code is returned, and any exception becomes ERROR.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Services.Collectors.DeviceBundleCollector;
using Installer.Core.Services.InstallationStatusInformer;
using Installer.Core.Utilities.Logging;
using Installer.Services.BehaviourExecutor;
using System;
using System.Threading.Tasks;

namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.SilentMode.Helpers
{
    public class SilentModeInstaller : ISilentModeInstaller
    {
        private readonly ISilentModePossibilityChecker _silentModePossibilityChecker;
        private readonly IOperationResultToExitCodeConverter _operationResultToExitCodeConverter;
        private readonly IDeviceBundleCollector _deviceBundleCollector;
        private readonly IBehaviourExecutor _behaviourExecutor;
        private readonly IInstallationStatusInformer _installationStatusInformer;

        public SilentModeInstaller(ISilentModePossibilityChecker silentModePossibilityChecker,
                                   IOperationResultToExitCodeConverter operationResultToExitCodeConverter,
                                   IDeviceBundleCollector deviceBundleCollector,
                                   IBehaviourExecutor behaviourExecutor,
                                   IInstallationStatusInformer installationStatusInformer
        )
        {
            _silentModePossibilityChecker = silentModePossibilityChecker;
            _operationResultToExitCodeConverter = operationResultToExitCodeConverter;
            _deviceBundleCollector = deviceBundleCollector;
            _behaviourExecutor = behaviourExecutor;
            _installationStatusInformer = installationStatusInformer;
            // Each constructed instance registers its own EventLogObserver, so the status reported
            // below also reaches that observer.
            _installationStatusInformer.RegisterObserver(new EventLogObserver());
        }

        public async Task<WinExitCodes> ExecuteInstallAsync(DeviceOperationType deviceOperationType)
        {
            try
            {
                // InitializingInstallation is reported before the checks, so the observers see it even when the
                // operation type is rejected or no device is found.
                _installationStatusInformer.NotifyObservers(InstallationStatus.InitializingInstallation);

                // Uninstallation and any other operation are rejected by throwing, which the catch
                // below turns into ERROR.
                if (deviceOperationType != DeviceOperationType.Update && deviceOperationType != DeviceOperationType.StartOver)
                {
                    throw new InvalidOperationException($"Silent mode installer supports {DeviceOperationType.StartOver} and {DeviceOperationType.Update} only.");
                }

                // The empty check and the possibility check use the display and other devices,
                // while the installation itself uses the display and audio devices collected
                // later.
                var devices = await _deviceBundleCollector.DisplayAndOtherDevicesSupportedByInstaller;
                if (devices.Count == 0)
                {
                    // This return comes before the checker or the executor runs, so no
                    // installation is attempted.
                    return WinExitCodes.DRIVER_FILE_NOT_FOUND;
                }

                var possibilityOfInstallationResult = await _silentModePossibilityChecker.CheckPossibilityOfInstallationAsync(devices).ConfigureAwait(false);
                // A null result from the checker means no objection, the same as SUCCESS.
                if (possibilityOfInstallationResult is null or WinExitCodes.SUCCESS)
                {
                    devices = await _deviceBundleCollector.DisplayAndAudioDevicesSupportedByInstaller;
                    var operationsResult = await _behaviourExecutor.ExecuteBehaviourAsync(devices, deviceOperationType).ConfigureAwait(false);
                    // Canceled, null or fatal results become ERROR, and a pending reboot turns
                    // success into REBOOT_REQUIRED.
                    return _operationResultToExitCodeConverter.ConvertOpsResultToWinExitCode(operationsResult);
                }

                // Any other code from the checker is returned unchanged.
                return possibilityOfInstallationResult.Value;
            }
            catch (Exception exception)
            {
                Logger.Exception(exception, "Something went wrong while executing silent installation.");
            }

            return WinExitCodes.ERROR;
        }
    }
}
