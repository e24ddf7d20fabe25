/*
 * Declares a synchronous logger that records one IOperationResult.
 */
using Installer.Core.Models.Results;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Executors.ExecutorHelpers
{
    public interface IOperationResultLogger
    {
        void LogOperationResult(IOperationResult result);
    }
}
