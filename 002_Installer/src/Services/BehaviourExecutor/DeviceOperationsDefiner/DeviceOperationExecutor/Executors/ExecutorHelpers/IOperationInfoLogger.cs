/*
 * Declares logging for forward and reverse runs of a DriverOperation, plus a name lookup for log
 * text. The log calls take the full operation list along with the current operation, so an
 * implementation can place that operation within its sequence.
 */
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes;
using System.Collections.Generic;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Executors.ExecutorHelpers
{
    public interface IOperationInfoLogger
    {
        void LogOperationInfo(IList<DriverOperation> operations, DriverOperation driverOperation);

        void LogReverseOperationInfo(IList<DriverOperation> operations, DriverOperation driverOperation);

        string GetLoggerOperationName(DriverOperation operation);
    }
}
