/*
 * Wraps the drivers in an InstallerExecutionInfo with the Installation type, the audio install
 * definer and verification after execution, then hands it to the operation executor. Observers are
 * told InstallingNewAudioDriver first, and a hardware rescan through CfgMgr32Api follows the
 * executor. Cancellation is logged as a warning and rethrown. Every other failure ends in a
 * FatalFailure driver result with NoReboot.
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
    /// <summary>
    /// Installs the given audio drivers through the operation executor, using the audio install
    /// definitions. An empty list succeeds without touching devices.
    /// </summary>
    public class AudioInstaller : IAudioInstaller
    {
        private readonly IInstallationStatusInformer _installationStatusInformer;
        private readonly IAudioInstallOperationDefiner _audioInstallOperationDefiner;
        private readonly IOperationExecutor _operationExecutor;

        public AudioInstaller(
            IInstallationStatusInformer installationStatusInformer,
            IAudioInstallOperationDefiner audioInstallOperationDefiner,
            IOperationExecutor operationExecutor)
        {
            _installationStatusInformer = installationStatusInformer ?? throw new ArgumentNullException(nameof(installationStatusInformer));
            _audioInstallOperationDefiner = audioInstallOperationDefiner ?? throw new ArgumentNullException(nameof(audioInstallOperationDefiner));
            _operationExecutor = operationExecutor ?? throw new ArgumentNullException(nameof(operationExecutor));
        }

        public async Task<IOperationResult> InstallDriversAsync(ICollection<DriverDataBundle> driversToInstall, CancellationToken cancellationToken)
        {
            try
            {
                // This throw is caught by the general catch below, so a null list reaches the
                // caller as a FatalFailure result, not as ArgumentNullException.
                if (driversToInstall == null)
                    throw new ArgumentNullException(nameof(driversToInstall));
                // This return comes before the status notification, so observers hear nothing when
                // there is no work.
                if (driversToInstall.Count == 0)
                    return ResultHelpers.GeneralSuccessfulResult;

                _installationStatusInformer.NotifyObservers(InstallationStatus.InstallingNewAudioDriver);

                var executionInfo = new InstallerExecutionInfo
                {
                    DriverOperationType = DriverOperationType.Installation,
                    DriverOperationData = driversToInstall,
                    OperationsDefinition = _audioInstallOperationDefiner,
                    VerifyOperationsAfterExecution = true
                };

                var operationResult = await _operationExecutor.ExecuteOperationsAsync(executionInfo, cancellationToken).ConfigureAwait(false);
                // The rescan runs whatever result the executor returned. It is skipped only when
                // the executor throws.
                CfgMgr32Api.ScanForHardwareChanges();

                return operationResult;
            }
            catch (OperationCanceledException)
            {
                Logger.Warning("Operation has been canceled while installing audio drivers.");
                throw;
            }
            catch (Exception e)
            {
                Logger.Exception(e);
            }

            // Reached only from the general catch, since every path through try either returns or
            // throws.
            return ResultHelpers.GetDriverResult(OperationResult.FatalFailure, RebootType.NoReboot);
        }
    }
}
