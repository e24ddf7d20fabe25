/*
 * Collects the display and audio devices whose drivers are in use, passes them to the behaviour
 * executor as an Uninstallation, and turns the combined result into an exit code through the
 * converter. With no devices it ends with DRIVER_FILE_NOT_FOUND before anything runs. Any
 * exception is logged and becomes ERROR.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models.Enums;
using Installer.Core.Services.Collectors.DeviceBundleCollector;
using Installer.Core.Utilities.Logging;
using Installer.Services.BehaviourExecutor;

namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.SilentMode.Helpers
{
    public class SilentModeUninstaller : ISilentModeUninstaller
    {
        private readonly IDeviceBundleCollector _deviceBundleCollector;
        private readonly IBehaviourExecutor _behaviourExecutor;
        private readonly IOperationResultToExitCodeConverter _operationResultToExitCodeConverter;

        public SilentModeUninstaller(IDeviceBundleCollector deviceBundleCollector,
                                     IBehaviourExecutor behaviourExecutor,
                                     IOperationResultToExitCodeConverter operationResultToExitCodeConverter)
        {
            _deviceBundleCollector = deviceBundleCollector ?? throw new ArgumentNullException(nameof(deviceBundleCollector));
            _behaviourExecutor = behaviourExecutor ?? throw new ArgumentNullException(nameof(behaviourExecutor));
            _operationResultToExitCodeConverter = operationResultToExitCodeConverter ?? throw new ArgumentNullException(nameof(operationResultToExitCodeConverter));
        }

        /// <summary>
        /// With no one to choose, every supported display device whose driver is in use is taken,
        /// with the audio devices whose driver is in use, as the uninstall page adds them.
        /// </summary>
        public async Task<WinExitCodes> ExecuteUninstallAsync()
        {
            try
            {
                // The display devices are awaited first and come first in the list, followed by
                // the audio devices. Both collector members are awaitable properties, not method
                // calls.
                var devices = (await _deviceBundleCollector.IntelDisplayDevicesSupportedByInstallerWithDriversInUse)
                    .Concat(await _deviceBundleCollector.AudioDevicesSupportedByInstallerWithDriverInUse)
                    .ToList();
                // Zero devices of both kinds means there is nothing to remove, so this returns
                // before the executor is called.
                if (devices.Count == 0)
                {
                    return WinExitCodes.DRIVER_FILE_NOT_FOUND;
                }

                var operationsResult = await _behaviourExecutor.ExecuteBehaviourAsync(devices, DeviceOperationType.Uninstallation).ConfigureAwait(false);
                return _operationResultToExitCodeConverter.ConvertOpsResultToWinExitCode(operationsResult);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception, "Something went wrong while executing silent uninstallation.");
            }

            // Reached only through the catch block, because every path inside try returns.
            return WinExitCodes.ERROR;
        }
    }
}
