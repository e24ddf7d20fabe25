/*
 * Declares real execution of driver operations from an InstallerExecutionInfo, with cancellation,
 * and a reverse pass over the operations already executed. The forward call returns an
 * IOperationResult; the reverse call returns a bare Task and takes no CancellationToken.
 */
using Installer.Core.Models.Results;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Executors.OperationExecutors
{
    public interface IOperationExecutor
    {
        Task<IOperationResult> ExecuteOperationsAsync(InstallerExecutionInfo installerExecutionInfo, CancellationToken cancellationToken);
    }

    public interface IReverseOperationExecutor
    {
        /// <summary>
        /// The top of the stack is the last operation that was executed.
        /// </summary>
        Task ExecuteReverseOperationsAsync(Stack<DriverOperation> executedOperationStack, InstallerExecutionInfo installerExecutionInfo);
    }
}
