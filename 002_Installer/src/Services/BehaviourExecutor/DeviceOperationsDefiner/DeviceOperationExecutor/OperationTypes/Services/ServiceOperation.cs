using System;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.Services
{
    /// <summary>
    /// Base class for steps on a Windows service; errors become failures unless IgnoreErrors is
    /// set.
    /// </summary>
    public abstract class ServiceOperation : DriverOperation
    {
        protected ServiceOperation(string serviceName)
        {
            ServiceName = serviceName ?? throw new ArgumentNullException(nameof(serviceName));
        }

        public bool IgnoreErrors { get; set; }

        protected string ServiceName { get; }

        protected bool StopOnErrors => !IgnoreErrors;
    }
}
