/*
 * Declares UI display of a DriverOperation's info, with separate calls for forward execution and
 * for the reverse pass.
 */
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Executors.ExecutorHelpers
{
    public interface IOperationInfoDisplayer
    {
        void DisplayUiOperationInfo(DriverOperation driverOperation);

        void DisplayUiReverseOperationInfo(DriverOperation driverOperation);
    }
}
