/*
 * Answers whether a Windows service is installed and whether it is stopped or running, using
 * ServiceController rather than sc.exe. Status queries first confirm the service exists and throw
 * ArgumentException if it does not.
 */
using System;
using System.Linq;
using System.ServiceProcess;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Helpers.ServiceHelpers
{
    public class ServiceStatusChecker : IServiceStatusChecker
    {
        public bool ServiceExists(string serviceName)
        {
            var services = ServiceController.GetServices();
            // Compares ServiceName exactly and case-sensitively; display names are not matched.
            var exists = services.FirstOrDefault(s => s.ServiceName == serviceName) != null;
            // Every controller returned by GetServices is disposed before returning.
            Array.ForEach(services, s => s.Dispose());
            return exists;
        }

        public bool IsServiceStopped(string serviceName)
        {
            return GetServiceStatus(serviceName) == ServiceControllerStatus.Stopped;
        }

        public bool IsServiceRunning(string serviceName)
        {
            return GetServiceStatus(serviceName) == ServiceControllerStatus.Running;
        }

        private ServiceControllerStatus GetServiceStatus(string serviceName)
        {
            if (!ServiceExists(serviceName))
            {
                throw new ArgumentException($"The '{serviceName}' service doesn't exist.");
            }

            // A new controller reads Status once; transitional states such as StopPending make
            // both IsServiceStopped and IsServiceRunning false.
            using var service = new ServiceController(serviceName);

            return service.Status;
        }
    }
}
