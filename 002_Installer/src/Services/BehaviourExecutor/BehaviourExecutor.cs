/*
 * Runs a set of operation executors against device data in ascending ExecutionOrder, hands each
 * one the bundles the selector picks for its device type, and merges all their per-operation
 * results into one result. After each executor, its own results are merged to decide whether to go
 * on, and a FatalFailure stops the rest. CancelExecution trips one token source that is shared by
 * every executor and every call. A cancellation yields a fatal, no-reboot result, while any other
 * exception is logged and the results gathered so far are still merged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Services.InstallationStatusInformer;
using Installer.Core.Utilities;
using Installer.Core.Utilities.Logging;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourDeviceSelector;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.Executors;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Executors.ExecutorHelpers;

namespace Installer.Services.BehaviourExecutor
{
    public sealed class BehaviourExecutor : IBehaviourExecutor, IDisposable
    {
        #region Private members

        /// <summary>
        /// One source for the object's whole lifetime: once cancelled it stays cancelled, so every
        /// later ExecuteBehaviourAsync call on the same instance passes an already-cancelled token.
        /// </summary>
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();
        private readonly IBehaviourDeviceSelector _behaviourDeviceSelector;
        private readonly IEnumerable<IOpsExecutor> _opsExecutors;
        private readonly IFinalResultGetter _finalResultGetter;
        private readonly IInstallationStatusInformer _installationStatusInformer;

        #endregion Private members

        #region Constructor

        public BehaviourExecutor(
            IBehaviourDeviceSelector behaviourDeviceSelector,
            IEnumerable<IOpsExecutor> opsExecutors,
            IFinalResultGetter finalResultGetter,
            IInstallationStatusInformer installationStatusInformer
            )
        {
            _behaviourDeviceSelector = behaviourDeviceSelector;
            _opsExecutors = opsExecutors;
            _finalResultGetter = finalResultGetter;
            _installationStatusInformer = installationStatusInformer;
        }

        #endregion Constructor

        #region Public methods

        public async Task<IOperationResult> ExecuteBehaviourAsync(ICollection<DeviceDataBundle> deviceDataBundles,
            DeviceOperationType deviceOperationType)
        {
            var behavioursResults = new List<IOperationResult>();
            try
            {
                _installationStatusInformer.NotifyObservers(InstallationStatus.InitializingInstallation);

                // OrderBy is stable, so executors with equal ExecutionOrder keep the order in
                // which they were injected.
                var orderedOpsExecutors = _opsExecutors.OrderBy(t => t.ExecutionOrder);
                foreach (var opsExecutor in orderedOpsExecutors)
                {
                    // The full input collection is passed each time, so every executor selects
                    // from the original set and not from what an earlier executor received.
                    var properDeviceDataBundles = _behaviourDeviceSelector.GetProperDeviceBundles(deviceDataBundles, opsExecutor.DeviceType);
                    var behaviourResult =
                        await opsExecutor.ExecuteAsync(deviceOperationType, properDeviceDataBundles, _cancellationTokenSource.Token)
                            .ConfigureAwait(false);
                    // A null result adds nothing and does not stop the loop; the next executor
                    // still runs.
                    if (behaviourResult is null)
                    {
                        continue;
                    }

                    // This merge covers only the current executor's results and is used only for
                    // the continue decision. The raw results, not this merged one, feed the final
                    // merge.
                    var mergedBehaviourResult = _finalResultGetter.GetInstallerProcessResult(behaviourResult.OperationResults);
                    behavioursResults.AddRange(behaviourResult.OperationResults);
                    // The current executor's results are already added above, so a fatal stop
                    // still reports them in the final merge.
                    if (!CanExecuteNextBehavior(mergedBehaviourResult))
                    {
                        break;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Results gathered before the cancellation are dropped; the caller gets a fatal
                // failure with no reboot and an empty message.
                Logger.Error("Operation has been canceled.");
                return ResultHelpers.GetGeneralResult(OperationResult.FatalFailure, RebootType.NoReboot, string.Empty);
            }
            catch (Exception e)
            {
                // The exception is swallowed. Control falls through to merge whatever earlier
                // executors added, which is an empty list if the first executor threw.
                Logger.Exception(e);
            }

            return _finalResultGetter.GetInstallerProcessResult(behavioursResults);
        }

        public void CancelExecution()
        {
            // This only signals the token. How soon the running executor stops depends on it
            // observing the token.
            _cancellationTokenSource.Cancel();
        }

        #endregion Public methods

        #region IDisposable

        private bool _disposedValue;
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion IDisposable

        #region Private methods

        /// <summary>
        /// Any outcome except FatalFailure lets the next executor run.
        /// </summary>
        private static bool CanExecuteNextBehavior(IOperationResult operationResult)
        {
            return operationResult.OperationResult != OperationResult.FatalFailure;
        }

        private void Dispose(bool disposing)
        {
            // The guard makes repeated Dispose calls harmless. Only the first call disposes the
            // token source.
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _cancellationTokenSource.Dispose();
                }

                _disposedValue = true;
            }
        }

        #endregion Private methods
    }
}
