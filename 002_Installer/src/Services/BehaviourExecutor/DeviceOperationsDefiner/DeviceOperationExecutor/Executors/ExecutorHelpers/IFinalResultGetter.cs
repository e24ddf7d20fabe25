/*
 * Declares a reducer that turns many operation results into the single IOperationResult for the
 * whole installer process.
 */
using Installer.Core.Models.Results;
using System.Collections.Generic;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Executors.ExecutorHelpers
{
    public interface IFinalResultGetter
    {
        IOperationResult GetInstallerProcessResult(ICollection<IOperationResult> operationResults);
    }
}
