/*
 * Starts a Windows service through sc.exe start and accepts the result only when the output
 * reports START_PENDING, in any case; otherwise, or when the process cannot be started, it throws
 * ServiceOperationException carrying the output. It does not wait for the service to reach
 * Running.
 */
using System.Diagnostics;
using System.Threading.Tasks;
using Installer.Core.Models.Exceptions;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Helpers.ServiceHelpers
{
    public class ServiceStarter : IServiceStarter
    {
        public async Task StartServiceAsync(string serviceName)
        {
            var processStartInfo = new ProcessStartInfo
            {
                FileName = "sc.exe",
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            processStartInfo.ArgumentList.Add("start");
            processStartInfo.ArgumentList.Add(serviceName ?? string.Empty);

            var process = Process.Start(processStartInfo);

            if (process == null)
            {
                throw new ServiceOperationException(" Problem with starting the service. The process is NULL.");
            }

            // A null read becomes an empty string, so the check below still runs and throws for
            // it.
            var processOutput = await process.StandardOutput.ReadToEndAsync().ConfigureAwait(false) ?? string.Empty;

            if (!processOutput.Contains("START_PENDING", System.StringComparison.OrdinalIgnoreCase))
            {
                throw new ServiceOperationException($"Problem with starting the service. Output: {processOutput}.");
            }
        }
    }
}
