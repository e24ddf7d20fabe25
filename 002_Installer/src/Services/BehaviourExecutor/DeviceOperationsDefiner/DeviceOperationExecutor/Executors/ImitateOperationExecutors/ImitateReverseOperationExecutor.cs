/*
 * During a reversal, handles an operation that is popped from the stack but not undone: it writes
 * one log line naming the operation and the count still on the stack, then completes at once.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Installer.Core.Utilities.Logging;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Executors.ExecutorHelpers;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Executors.ImitateOperationExecutors
{
    /// <summary>
    /// Stands in for the reversal of an operation that changed nothing or has no reverse
    /// operations: it is logged and nothing is run.
    /// </summary>
    public class ImitateReverseOperationExecutor : IImitateReverseOperationExecutor
    {
        private readonly IOperationInfoLogger _operationInfoLogger;

        public ImitateReverseOperationExecutor(IOperationInfoLogger operationInfoLogger)
        {
            _operationInfoLogger = operationInfoLogger ?? throw new ArgumentNullException(nameof(operationInfoLogger));
        }

        /// <summary>
        /// The stack is only read for its count. The reverse executor has already popped this
        /// operation, so the count leaves it out. Example: three operations were pushed and the
        /// first one popped is imitated, so the message reports 2 left.
        /// </summary>
        public Task ExecuteImitatedReverseOperationAsync(Stack<DriverOperation> executedOperationStack, DriverOperation operation)
        {
            Logger.Message($"Nothing to reverse for \"{_operationInfoLogger.GetLoggerOperationName(operation)}\". " +
                           $"Operations left to reverse: {executedOperationStack.Count}.");
            return Task.CompletedTask;
        }
    }
}
