/*
 * Creates one BehaviourDataBundle for the Media class with the given operation and devices, then
 * asks the skipper about it. If the run is not skipped, the general pre-steps, main steps and post
 * steps run in sequence on that same bundle, and the main steps read the driver lists stored in
 * it. Cancellation reaches the caller unchanged. Any other exception is logged and recorded as a
 * FatalFailure general result, and the partly filled bundle is still returned.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Utilities;
using Installer.Core.Utilities.Logging;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.Executors.Audio.Helpers;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.Executors.GeneralPreOpsExecutor;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.Executors.Audio
{
    /// <summary>
    /// Runs the media-device flow after the graphics one: a skip check, the general pre-steps, then
    /// the main and post steps. A skipped run returns null, which the behaviour executor reads as
    /// nothing to do.
    /// </summary>
    public class AudioOpsExecutor : IOpsExecutor
    {
        private readonly IGeneralPreOpsExecutor _generalPreOpsExecutor;
        private readonly IAudioMainOpsExecutor _audioMainOpsExecutor;
        private readonly IAudioPostOpsExecutor _audioPostOpsExecutor;
        private readonly IAudioOpsSkipper _audioOpsSkipper;

        public AudioOpsExecutor(
            IGeneralPreOpsExecutor generalPreOpsExecutor,
            IAudioMainOpsExecutor audioMainOpsExecutor,
            IAudioPostOpsExecutor audioPostOpsExecutor,
            IAudioOpsSkipper audioOpsSkipper)
        {
            _generalPreOpsExecutor = generalPreOpsExecutor ?? throw new ArgumentNullException(nameof(generalPreOpsExecutor));
            _audioMainOpsExecutor = audioMainOpsExecutor ?? throw new ArgumentNullException(nameof(audioMainOpsExecutor));
            _audioPostOpsExecutor = audioPostOpsExecutor ?? throw new ArgumentNullException(nameof(audioPostOpsExecutor));
            _audioOpsSkipper = audioOpsSkipper ?? throw new ArgumentNullException(nameof(audioOpsSkipper));
        }

        public DeviceSetupClassType DeviceType => DeviceSetupClassType.Media;

        public int ExecutionOrder => 1;

        public async Task<BehaviourDataBundle> ExecuteAsync(DeviceOperationType deviceOperationType, ICollection<DeviceDataBundle> dataBundles, CancellationToken cancellationToken)
        {
            // The bundle has to exist before the skip check, because the skipper decides from its
            // device collection.
            var behaviourDataBundle = new BehaviourDataBundle(dataBundles, new OperationTypeBundle(deviceOperationType, DeviceSetupClassType.Media));
            if (_audioOpsSkipper.SkipExecution(behaviourDataBundle))
            {
                return null;
            }

            try
            {
                await _generalPreOpsExecutor.ExecuteAsync(behaviourDataBundle).ConfigureAwait(false);
                await _audioMainOpsExecutor.ExecuteMainOperationAsync(behaviourDataBundle, cancellationToken).ConfigureAwait(false);
                await _audioPostOpsExecutor.ExecutePostOperationsAsync(behaviourDataBundle).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                // Rethrown ahead of the general catch, so a cancelled run is never turned into a
                // FatalFailure result.
                throw;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while executing audio operations");
                // Later steps do not run after a throw. If a pre-step throws, the main and post
                // steps are skipped and the bundle ends with this FatalFailure entry.
                behaviourDataBundle.OperationResults.Add(ResultHelpers.GetGeneralResult(OperationResult.FatalFailure));
            }

            return behaviourDataBundle;
        }
    }
}
