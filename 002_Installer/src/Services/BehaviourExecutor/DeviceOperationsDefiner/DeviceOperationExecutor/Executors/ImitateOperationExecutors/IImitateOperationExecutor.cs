/*
 * Declares imitated runs of driver operations. The forward run takes the full list, the current
 * operation and a CancellationToken and returns an IOperationResult. The reverse run takes the
 * stack of executed operations and returns a bare Task.
 */
using Installer.Core.Models.Results;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Executors.ImitateOperationExecutors
{
    public interface IImitateOperationExecutor
    {
        Task<IOperationResult> ExecuteImitatedOperationAsync(IList<DriverOperation> operations, DriverOperation operation, CancellationToken ct);
    }

    public interface IImitateReverseOperationExecutor
    {
        /// <summary>
        /// Because this is a Stack, the most recently executed operation sits on top.
        /// </summary>
        Task ExecuteImitatedReverseOperationAsync(Stack<DriverOperation> executedOperationStack, DriverOperation operation);
    }
}
