/*
 * Logs one operation of a plan through the operation info logger and returns a finished task
 * holding a success result with no reboot. The work is synchronous: the task is already complete
 * when it is returned, and the only early exit is a cancelled token.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Utilities;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Executors.ExecutorHelpers;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Executors.ImitateOperationExecutors
{
    /// <summary>
    /// Stands in for an operation whose conditions are not satisfied: it is logged with its
    /// conditions, as a run would be, and passes without touching the system.
    /// </summary>
    public class ImitateOperationExecutor : IImitateOperationExecutor
    {
        private readonly IOperationInfoLogger _operationInfoLogger;

        public ImitateOperationExecutor(IOperationInfoLogger operationInfoLogger)
        {
            _operationInfoLogger = operationInfoLogger ?? throw new ArgumentNullException(nameof(operationInfoLogger));
        }

        public Task<IOperationResult> ExecuteImitatedOperationAsync(IList<DriverOperation> operations, DriverOperation operation, CancellationToken ct)
        {
            // The token is checked before logging, so a cancelled run throws without leaving a log
            // entry for this step.
            ct.ThrowIfCancellationRequested();
            _operationInfoLogger.LogOperationInfo(operations, operation);

            // A skipped step reports success with no reboot, so it adds no failure or reboot when
            // the final result getter takes the maximum over all results.
            return Task.FromResult(ResultHelpers.GetGeneralResult(OperationResult.Success, RebootType.NoReboot,
                "The operation is skipped, because its conditions are not satisfied."));
        }
    }
}
