/*
 * Carries out the core graphics steps on a shared bundle: uninstall the listed drivers, check
 * whether a final reboot is needed, then install new drivers unless the operation is an
 * uninstallation. Each step's result is added to the bundle's result list in that order.
 * Cancellation and ArgumentNullException go to the caller. Any other exception is logged and
 * recorded as a general FatalFailure.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Utilities;
using Installer.Core.Utilities.Logging;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourHelpers.Checkers;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.Executors.Graphics.Helpers
{
    public class GraphicsMainOpsExecutor : IGraphicsMainOpsExecutor
    {
        private readonly IGraphicsInstaller _graphicsInstaller;
        private readonly IGraphicsUninstaller _graphicsUninstaller;
        private readonly IDeviceRebootChecker _deviceRebootChecker;

        public GraphicsMainOpsExecutor(IGraphicsInstaller graphicsInstaller, IGraphicsUninstaller graphicsUninstaller, IDeviceRebootChecker deviceRebootChecker)
        {
            _graphicsInstaller = graphicsInstaller;
            _graphicsUninstaller = graphicsUninstaller;
            _deviceRebootChecker = deviceRebootChecker;
        }

        public async Task ExecuteAsync(BehaviourDataBundle behaviourDataBundle, CancellationToken cancellationToken)
        {
            try
            {
                if (behaviourDataBundle == null)
                {
                    throw new ArgumentNullException(nameof(behaviourDataBundle));
                }

                // Uninstall runs first for every operation type, including plain installs, so old
                // drivers are handled before any new ones.
                var graphicsUninstallResult = await _graphicsUninstaller.UninstallDriversAsync(behaviourDataBundle.DriversToUninstall, cancellationToken).ConfigureAwait(false);
                behaviourDataBundle.OperationResults.Add(graphicsUninstallResult);

                // The reboot check comes after the uninstall, so it sees the device state the
                // uninstall left behind.
                var rebootStatusResult = await _deviceRebootChecker.IsDeviceRebootRequiredAsync(behaviourDataBundle.OperationDeviceBundle, RebootType.FinalReboot).ConfigureAwait(false);
                behaviourDataBundle.OperationResults.Add(rebootStatusResult);

                // For Uninstallation the result list ends with the reboot check. For any other
                // type, the install result follows it.
                if (behaviourDataBundle.OperationTypeBundle.DeviceOperationType != DeviceOperationType.Uninstallation)
                {
                    var graphicsInstallResult = await _graphicsInstaller.InstallAsync(behaviourDataBundle.DriversToInstall, cancellationToken).ConfigureAwait(false);
                    behaviourDataBundle.OperationResults.Add(graphicsInstallResult);
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (ArgumentNullException)
            {
                // This rethrow also passes on an ArgumentNullException thrown by the uninstaller
                // or reboot checker, not only the null-bundle check above.
                throw;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while executing main operation.");
                // Results added before the failure stay in the list, followed by one general
                // FatalFailure.
                behaviourDataBundle?.OperationResults.Add(ResultHelpers.GetGeneralResult(OperationResult.FatalFailure));
            }
        }
    }
}
