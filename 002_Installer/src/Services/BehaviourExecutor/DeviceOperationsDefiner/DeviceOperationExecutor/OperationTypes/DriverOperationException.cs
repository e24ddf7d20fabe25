using System;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes
{
    /// <summary>
    /// Thrown when an operation or its verification fails in a way that must stop the plan.
    /// </summary>
    public class DriverOperationException : Exception
    {
        public DriverOperationException(string message) : base(message)
        {
        }

        public DriverOperationException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
