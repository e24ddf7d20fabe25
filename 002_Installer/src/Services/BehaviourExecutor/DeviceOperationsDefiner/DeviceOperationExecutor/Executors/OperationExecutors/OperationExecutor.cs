/*
 * Runs one plan of driver operations and merges their results into one. The plan comes from the
 * definition in the execution info. Each operation either runs and is pushed on a stack or, when a
 * condition fails, is imitated instead. The stack is shared with the reverse executor, which
 * drains it on a fatal result, an exception or a cancel. On success the same stack drives
 * verification and then backup removal. Every return after the plan is built goes through the
 * final result getter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Utilities;
using Installer.Core.Utilities.Logging;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Executors.ExecutorHelpers;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Executors.ImitateOperationExecutors;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Executors.OperationExecutors
{
    /// <summary>
    /// Runs the defined operations in their order. A fatal result, an exception (operations and
    /// their verification throw DriverOperationException) or a cancel reverses the operations run
    /// so far, newest first; a cancel is rethrown afterwards.
    /// </summary>
    public class OperationExecutor : IOperationExecutor
    {
        private readonly IReverseOperationExecutor _reverseOperationExecutor;
        private readonly IImitateOperationExecutor _imitateOperationExecutor;
        private readonly IOperationInfoLogger _operationInfoLogger;
        private readonly IOperationInfoDisplayer _operationInfoDisplayer;
        private readonly IOperationResultLogger _operationResultLogger;
        private readonly IFinalResultGetter _finalResultGetter;

        public OperationExecutor(
            IReverseOperationExecutor reverseOperationExecutor,
            IImitateOperationExecutor imitateOperationExecutor,
            IOperationInfoLogger operationInfoLogger,
            IOperationInfoDisplayer operationInfoDisplayer,
            IOperationResultLogger operationResultLogger,
            IFinalResultGetter finalResultGetter)
        {
            _reverseOperationExecutor = reverseOperationExecutor ?? throw new ArgumentNullException(nameof(reverseOperationExecutor));
            _imitateOperationExecutor = imitateOperationExecutor ?? throw new ArgumentNullException(nameof(imitateOperationExecutor));
            _operationInfoLogger = operationInfoLogger ?? throw new ArgumentNullException(nameof(operationInfoLogger));
            _operationInfoDisplayer = operationInfoDisplayer ?? throw new ArgumentNullException(nameof(operationInfoDisplayer));
            _operationResultLogger = operationResultLogger ?? throw new ArgumentNullException(nameof(operationResultLogger));
            _finalResultGetter = finalResultGetter ?? throw new ArgumentNullException(nameof(finalResultGetter));
        }

        /// <summary>
        /// With an empty plan, returns a FatalFailure general result and runs nothing. Otherwise
        /// returns the final result getter's merge of every operation result, plus one extra result
        /// for a caught exception. Example: Success, FailureButContinue, Success merge to
        /// FailureButContinue, because no fatal result stopped the loop.
        /// </summary>
        public async Task<IOperationResult> ExecuteOperationsAsync(InstallerExecutionInfo installerExecutionInfo, CancellationToken cancellationToken)
        {
            if (installerExecutionInfo == null)
            {
                throw new ArgumentNullException(nameof(installerExecutionInfo));
            }

            // The definers log their own errors and then return no operations.
            var operations = installerExecutionInfo.OperationsDefinition.GetOrderedOperations(installerExecutionInfo.DriverOperationData).ToList();
            // An empty plan is reported as fatal, so a definer that failed still stops the caller.
            if (operations.Count == 0)
            {
                return ResultHelpers.GetGeneralResult(OperationResult.FatalFailure, RebootType.NoReboot,
                    $"There are no operations to execute. Operation type = \"{installerExecutionInfo.DriverOperationType}\".");
            }

            // Holds the operations that actually ran, newest on top. Only these are verified,
            // reversed or have their backups removed.
            var executedOperations = new Stack<DriverOperation>();
            var results = new List<IOperationResult>();
            try
            {
                foreach (var operation in operations)
                {
                    // A cancel is seen here only between operations. The resulting
                    // OperationCanceledException goes to the catch below, which reverses the stack
                    // before rethrowing.
                    cancellationToken.ThrowIfCancellationRequested();
                    var result = await ExecuteOperationAsync(operations, operation, executedOperations, cancellationToken).ConfigureAwait(false);
                    _operationResultLogger.LogOperationResult(result);
                    results.Add(result);
                    // A fatal result stops the loop at once, while a FailureButContinue result is
                    // only recorded. The failing operation was already pushed, and the reverse
                    // executor uses its OperationHasBeenExecuted flag to decide whether to undo
                    // it.
                    if (result.OperationResult == OperationResult.FatalFailure)
                    {
                        await _reverseOperationExecutor.ExecuteReverseOperationsAsync(executedOperations, installerExecutionInfo).ConfigureAwait(false);
                        return _finalResultGetter.GetInstallerProcessResult(results);
                    }
                }

                // Verification runs only after every operation finished without a fatal result. A
                // failing check throws, which leads to the general catch and a full reversal.
                if (installerExecutionInfo.VerifyOperationsAfterExecution)
                {
                    foreach (var operation in executedOperations.OfType<IVerifiableOperation>())
                    {
                        operation.VerifyOperationResults();
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // The reversal runs before the rethrow, so the reverse executor has processed the
                // stack by the time the caller handles the cancel.
                Logger.Warning("Driver operations have been canceled.");
                await _reverseOperationExecutor.ExecuteReverseOperationsAsync(executedOperations, installerExecutionInfo).ConfigureAwait(false);
                throw;
            }
            catch (Exception e)
            {
                Logger.Exception(e);
                // The exception message is added as one more FatalFailure result, so the merge
                // below is fatal whatever the earlier results were.
                results.Add(ResultHelpers.GetGeneralResult(OperationResult.FatalFailure, RebootType.NoReboot, e.Message));
                await _reverseOperationExecutor.ExecuteReverseOperationsAsync(executedOperations, installerExecutionInfo).ConfigureAwait(false);
                return _finalResultGetter.GetInstallerProcessResult(results);
            }

            // Backups are kept until nothing can be reversed any more.
            foreach (var operation in executedOperations.OfType<IReversibleOperationWhichCreatesBackup>())
            {
                // The stack is enumerated, not popped, so at this point it still holds every
                // executed operation.
                operation.RemoveBackups();
            }

            return _finalResultGetter.GetInstallerProcessResult(results);
        }

        /// <summary>
        /// An operation whose conditions fail is only imitated and is not pushed, so it is neither
        /// verified nor reversed.
        /// </summary>
        private async Task<IOperationResult> ExecuteOperationAsync(IList<DriverOperation> operations, DriverOperation operation,
            Stack<DriverOperation> executedOperations, CancellationToken cancellationToken)
        {
            // The group's conditions come first, then the operation's own. All stops at the first
            // unsatisfied condition, so later ones are not read.
            if (!operation.AllConditionsToSatisfy.All(condition => condition.IsSatisfied))
            {
                return await _imitateOperationExecutor.ExecuteImitatedOperationAsync(operations, operation, cancellationToken).ConfigureAwait(false);
            }

            _operationInfoLogger.LogOperationInfo(operations, operation);
            _operationInfoDisplayer.DisplayUiOperationInfo(operation);
            // If RunAsync throws, the push below is skipped, so that operation is not on the stack
            // and will not be reversed. The registry operations avoid this by returning failures
            // as results.
            var result = await operation.RunAsync().ConfigureAwait(false);
            // Pushed whatever the result, including FatalFailure.
            executedOperations.Push(operation);
            return result;
        }
    }
}
