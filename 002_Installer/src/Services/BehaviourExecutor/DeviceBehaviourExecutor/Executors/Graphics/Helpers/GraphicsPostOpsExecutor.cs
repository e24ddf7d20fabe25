/*
 * Reads and extends the bundle's OperationResults in place. Observers are told
 * FinalizingOperations first. The four install steps run only when the operation is not an
 * uninstallation and no result gathered so far is a FatalFailure. The final-result setter and the
 * reboot-type setter each get a copy of the list as it stands at its call, so entries added
 * afterwards do not appear in what it received. The result logger runs last and sees every entry.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Services.InstallationStatusInformer;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourHelpers;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourHelpers.Checkers;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourHelpers.Loggers;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourHelpers.Setters;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.Executors.Graphics.Helpers
{
    /// <summary>
    /// After an install that did not fail fatally: checks the devices, applies the requested display
    /// setting, stores the driver version and prepares the graphics control app. Then, after any
    /// operation, stores the final result and reboot type for outside tools and logs the outcome.
    /// Every step adds its result to the bundle; the registry markers are taken from the results
    /// gathered before them.
    /// </summary>
    public class GraphicsPostOpsExecutor : IGraphicsPostOpsExecutor
    {
        private readonly IDeviceStatusChecker _deviceStatusChecker;
        private readonly IDisplaySettingSetter _displaySettingSetter;
        private readonly IFinalVersionSetter _finalVersionSetter;
        private readonly IIgccClassicPreparer _igccClassicPreparer;
        private readonly IFinalResultSetter _finalResultSetter;
        private readonly IFinalRebootTypeSetter _finalRebootTypeSetter;
        private readonly IBehaviourResultLogger _behaviourResultLogger;
        private readonly IInstallationStatusInformer _installationStatusInformer;

        public GraphicsPostOpsExecutor(
            IDeviceStatusChecker deviceStatusChecker,
            IDisplaySettingSetter displaySettingSetter,
            IFinalVersionSetter finalVersionSetter,
            IIgccClassicPreparer igccClassicPreparer,
            IFinalResultSetter finalResultSetter,
            IFinalRebootTypeSetter finalRebootTypeSetter,
            IBehaviourResultLogger behaviourResultLogger,
            IInstallationStatusInformer installationStatusInformer)
        {
            _deviceStatusChecker = deviceStatusChecker ?? throw new ArgumentNullException(nameof(deviceStatusChecker));
            _displaySettingSetter = displaySettingSetter ?? throw new ArgumentNullException(nameof(displaySettingSetter));
            _finalVersionSetter = finalVersionSetter ?? throw new ArgumentNullException(nameof(finalVersionSetter));
            _igccClassicPreparer = igccClassicPreparer ?? throw new ArgumentNullException(nameof(igccClassicPreparer));
            _finalResultSetter = finalResultSetter ?? throw new ArgumentNullException(nameof(finalResultSetter));
            _finalRebootTypeSetter = finalRebootTypeSetter ?? throw new ArgumentNullException(nameof(finalRebootTypeSetter));
            _behaviourResultLogger = behaviourResultLogger ?? throw new ArgumentNullException(nameof(behaviourResultLogger));
            _installationStatusInformer = installationStatusInformer ?? throw new ArgumentNullException(nameof(installationStatusInformer));
        }

        public async Task ExecuteAsync(BehaviourDataBundle behaviourDataBundle)
        {
            if (behaviourDataBundle == null)
            {
                throw new ArgumentNullException(nameof(behaviourDataBundle));
            }

            // Sent before any step, so observers get it even for an uninstallation or a failed
            // install.
            _installationStatusInformer.NotifyObservers(InstallationStatus.FinalizingOperations);
            var results = behaviourDataBundle.OperationResults;
            // The FatalFailure test covers results added by earlier stages. A failed main install,
            // for example, skips the device check, display settings, version and app preparation.
            if (behaviourDataBundle.OperationTypeBundle.DeviceOperationType != DeviceOperationType.Uninstallation
                && results.All(result => result.OperationResult != OperationResult.FatalFailure))
            {
                // The condition is checked once, so a FatalFailure returned by this device check
                // does not stop the three steps after it.
                results.Add(await _deviceStatusChecker.CheckDeviceStatusAsync(behaviourDataBundle.OperationDeviceBundle).ConfigureAwait(false));
                results.Add(await _displaySettingSetter.SetNewDisplaySettingsAsync().ConfigureAwait(false));
                // Uses the DriversToInstall list chosen earlier in the bundle, while the device
                // check above uses OperationDeviceBundle.
                results.Add(await _finalVersionSetter.SetDriverVersionInRegistryAsync(behaviourDataBundle.DriversToInstall).ConfigureAwait(false));
                results.Add(await _igccClassicPreparer.PrepareIgccToLaunchAsync().ConfigureAwait(false));
            }

            // Example: with results [A, B], this setter gets a new list [A, B], and its own result
            // C is added afterwards, giving [A, B, C].
            results.Add(await _finalResultSetter.SetFinalResultInRegistryAsync(new List<IOperationResult>(results)).ConfigureAwait(false));
            // This setter's copy is [A, B, C], so it includes the final-result entry, and its own
            // D makes the list [A, B, C, D].
            results.Add(await _finalRebootTypeSetter.SetFinalRebootTypeInRegistryAsync(new List<IOperationResult>(results)).ConfigureAwait(false));
            // Logging after both setters means the log includes their two entries.
            _behaviourResultLogger.Log(behaviourDataBundle);
        }
    }
}
