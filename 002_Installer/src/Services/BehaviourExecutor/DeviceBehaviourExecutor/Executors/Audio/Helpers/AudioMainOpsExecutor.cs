/*
 * Reads the bundle's DriversToUninstall and DriversToInstall lists and adds one result to
 * OperationResults for each step, so an install run normally adds two results and an uninstall run
 * one. Cancellation passes through unchanged. Any other failure adds a FatalFailure general result
 * after the entries already added.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Installer.Core.Models.Enums;
using Installer.Core.Utilities;
using Installer.Core.Utilities.Logging;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.Executors.Audio.Helpers
{
    /// <summary>
    /// Uninstalls, then installs unless the operation is an uninstallation. Every result is added
    /// to the bundle in that order.
    /// </summary>
    public class AudioMainOpsExecutor : IAudioMainOpsExecutor
    {
        private readonly IAudioInstaller _audioInstaller;
        private readonly IAudioUninstaller _audioUninstaller;

        public AudioMainOpsExecutor(IAudioInstaller audioInstaller, IAudioUninstaller audioUninstaller)
        {
            _audioInstaller = audioInstaller ?? throw new ArgumentNullException(nameof(audioInstaller));
            _audioUninstaller = audioUninstaller ?? throw new ArgumentNullException(nameof(audioUninstaller));
        }

        public async Task ExecuteMainOperationAsync(BehaviourDataBundle behaviourDataBundle, CancellationToken cancellationToken)
        {
            if (behaviourDataBundle == null)
            {
                // Thrown outside the try, so a null bundle reaches the caller as an exception
                // rather than as a result.
                throw new ArgumentNullException(nameof(behaviourDataBundle));
            }

            try
            {
                behaviourDataBundle.OperationResults.Add(
                    await _audioUninstaller.UninstallDriversAsync(behaviourDataBundle.DriversToUninstall, cancellationToken).ConfigureAwait(false));

                // For any type other than Uninstallation, the uninstall result is followed by the
                // install result. Uninstallation stops after the first result.
                if (behaviourDataBundle.OperationTypeBundle.DeviceOperationType != DeviceOperationType.Uninstallation)
                {
                    behaviourDataBundle.OperationResults.Add(
                        await _audioInstaller.InstallDriversAsync(behaviourDataBundle.DriversToInstall, cancellationToken).ConfigureAwait(false));
                }
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while executing main audio operation.");
                behaviourDataBundle.OperationResults.Add(ResultHelpers.GetGeneralResult(OperationResult.FatalFailure));
            }
        }
    }
}
