/*
 * Uninstalls a given set of audio drivers through the shared operation executor. It reports a
 * status, then builds an execution description that pairs the drivers with the audio uninstall
 * operation definer and turns off verification after execution. It runs that description with the
 * caller's cancellation token, asks the system to rescan for hardware changes, and returns the
 * executor's result.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Services.InstallationStatusInformer;
using Installer.Core.Utilities;
using Installer.Core.Utilities.Logging;
using Installer.Core.WindowsApi.CfgMgr32Api;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Executors.OperationExecutors;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.MediaDevicesDefinition;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.Executors.Audio.Helpers
{
    public class AudioUninstaller : IAudioUninstaller
    {
        private readonly IInstallationStatusInformer _installationStatusInformer;
        private readonly IAudioUninstallOperationDefiner _audioUninstallOperationDefiner;
        private readonly IOperationExecutor _operationExecutor;

        public AudioUninstaller(
            IInstallationStatusInformer installationStatusInformer,
            IAudioUninstallOperationDefiner audioUninstallOperationDefiner,
            IOperationExecutor operationExecutor)
        {
            _installationStatusInformer = installationStatusInformer ?? throw new ArgumentNullException(nameof(installationStatusInformer));
            _audioUninstallOperationDefiner = audioUninstallOperationDefiner ?? throw new ArgumentNullException(nameof(audioUninstallOperationDefiner));
            _operationExecutor = operationExecutor ?? throw new ArgumentNullException(nameof(operationExecutor));
        }

        public async Task<IOperationResult> UninstallDriversAsync(ICollection<DriverDataBundle> driversToUninstall, CancellationToken cancellationToken)
        {
            try
            {
                if (driversToUninstall == null)
                    throw new ArgumentNullException(nameof(driversToUninstall));
                // An empty list is a success with no status update, no executor call and no
                // hardware rescan.
                if (driversToUninstall.Count == 0)
                    return ResultHelpers.GeneralSuccessfulResult;

                _installationStatusInformer.NotifyObservers(InstallationStatus.UninstallingAudioDriver);

                // VerifyOperationsAfterExecution is false, so no verification step is requested
                // after the operations run.
                var executionInfo = new InstallerExecutionInfo
                {
                    DriverOperationType = DriverOperationType.Uninstallation,
                    DriverOperationData = driversToUninstall,
                    OperationsDefinition = _audioUninstallOperationDefiner,
                    VerifyOperationsAfterExecution = false
                };

                var operationResult = await _operationExecutor.ExecuteOperationsAsync(executionInfo, cancellationToken).ConfigureAwait(false);

                // The rescan runs whatever result the executor returned, failures included, but it
                // is skipped if the executor throws.
                CfgMgr32Api.ScanForHardwareChanges();

                return operationResult;
            }
            catch (OperationCanceledException)
            {
                Logger.Warning("Operation has been canceled while uninstalling audio drivers.");
                // Cancellation is logged and rethrown so the caller can stop the behaviour; unlike
                // other errors, it is not turned into a result.
                throw;
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }

            // Any other exception, including the one for a null list, is logged and reported as a
            // fatal driver failure with no reboot.
            return ResultHelpers.GetDriverResult(OperationResult.FatalFailure, RebootType.NoReboot);
        }
    }
}
