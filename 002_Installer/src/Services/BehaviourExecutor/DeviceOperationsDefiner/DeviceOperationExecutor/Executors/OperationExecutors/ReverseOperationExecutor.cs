/*
 * Undoes executed operations after a failure or a cancel. It announces the reverting status, then
 * pops the caller's stack until it is empty, so the caller's stack is empty afterwards. Each
 * popped operation that can be reversed and reports having run has its reverse operations run and
 * logged one by one. Every other operation goes to the imitate executor. Errors are caught per
 * operation, so a failed reversal does not stop the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models.Enums;
using Installer.Core.Services.InstallationStatusInformer;
using Installer.Core.Utilities.Logging;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Executors.ExecutorHelpers;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Executors.ImitateOperationExecutors;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Executors.OperationExecutors
{
    /// <summary>
    /// Empties the stack newest first and runs the reverse operations of each operation that made a
    /// change. A reverse operation that fails is logged, and the others still run.
    /// </summary>
    public class ReverseOperationExecutor : IReverseOperationExecutor
    {
        private readonly IInstallationStatusInformer _installationStatusInformer;
        private readonly IImitateReverseOperationExecutor _imitateReverseOperationExecutor;
        private readonly IOperationInfoLogger _operationInfoLogger;
        private readonly IOperationInfoDisplayer _operationInfoDisplayer;
        private readonly IOperationResultLogger _operationResultLogger;

        public ReverseOperationExecutor(
            IInstallationStatusInformer installationStatusInformer,
            IImitateReverseOperationExecutor imitateReverseOperationExecutor,
            IOperationInfoLogger operationInfoLogger,
            IOperationInfoDisplayer operationInfoDisplayer,
            IOperationResultLogger operationResultLogger)
        {
            _installationStatusInformer = installationStatusInformer ?? throw new ArgumentNullException(nameof(installationStatusInformer));
            _imitateReverseOperationExecutor = imitateReverseOperationExecutor ?? throw new ArgumentNullException(nameof(imitateReverseOperationExecutor));
            _operationInfoLogger = operationInfoLogger ?? throw new ArgumentNullException(nameof(operationInfoLogger));
            _operationInfoDisplayer = operationInfoDisplayer ?? throw new ArgumentNullException(nameof(operationInfoDisplayer));
            _operationResultLogger = operationResultLogger ?? throw new ArgumentNullException(nameof(operationResultLogger));
        }

        public async Task ExecuteReverseOperationsAsync(Stack<DriverOperation> executedOperationStack, InstallerExecutionInfo installerExecutionInfo)
        {
            // Count is read before any pop, so it includes operations that will only be imitated.
            Logger.Warning($"Reversing {executedOperationStack.Count} executed operations. Operation type = \"{installerExecutionInfo.DriverOperationType}\".");
            _installationStatusInformer.NotifyObservers(InstallationStatus.RevertingDriverOperations);

            // The stack lists the newest first, which is the order of the reversal.
            var executedOperations = executedOperationStack.ToList();
            // The list copied above is used only as log context. This loop drains the caller's own
            // stack.
            while (executedOperationStack.Count > 0)
            {
                var operation = executedOperationStack.Pop();
                try
                {
                    // An operation that failed before setting OperationHasBeenExecuted, or that
                    // has no reverse, is not undone. Example: a CreateRegistryEntryOperation whose
                    // write threw leaves the flag false and is passed to the imitate executor.
                    if (operation is IReversibleOperationOnFailure reversibleOperation && operation.OperationHasBeenExecuted)
                    {
                        _operationInfoLogger.LogReverseOperationInfo(executedOperations, operation);
                        // Reverse operations are run directly, not through the operation executor,
                        // so their conditions are not checked, they are not pushed and they are
                        // never reversed in turn.
                        foreach (var reverseOperation in reversibleOperation.GetReverseOperations())
                        {
                            _operationInfoDisplayer.DisplayUiReverseOperationInfo(reverseOperation);
                            // Each result is only logged. A failed reverse result neither stops
                            // the remaining ones nor changes the caller's final result.
                            _operationResultLogger.LogOperationResult(await reverseOperation.RunAsync().ConfigureAwait(false));
                        }
                    }
                    else
                    {
                        await _imitateReverseOperationExecutor.ExecuteImitatedReverseOperationAsync(executedOperationStack, operation).ConfigureAwait(false);
                    }
                }
                catch (Exception e)
                {
                    // An exception ends the reverse operations of this one operation only; the
                    // loop continues with the next popped operation.
                    Logger.Exception(e, $"Something went wrong while reversing the \"{operation}\" operation.");
                }
            }
        }
    }
}
