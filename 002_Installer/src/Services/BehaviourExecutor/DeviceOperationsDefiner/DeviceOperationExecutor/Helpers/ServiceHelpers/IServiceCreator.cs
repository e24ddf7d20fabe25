/*
 * Declares small Windows-service helpers, split by action: create from a name and a binary path,
 * delete, start and stop, plus status checks. Each action is asynchronous and takes the service
 * name, while the existence, stopped and running checks return a bool synchronously.
 */
using System.Threading.Tasks;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Helpers.ServiceHelpers
{
    public interface IServiceCreator
    {
        Task CreateServiceAsync(string serviceName, string binPath);
    }

    public interface IServiceRemover
    {
        Task DeleteServiceAsync(string serviceName);
    }

    public interface IServiceStarter
    {
        Task StartServiceAsync(string serviceName);
    }

    public interface IServiceStatusChecker
    {
        bool ServiceExists(string serviceName);

        bool IsServiceStopped(string serviceName);

        bool IsServiceRunning(string serviceName);
    }

    public interface IServiceStopper
    {
        Task StopServiceAsync(string serviceName);
    }
}
