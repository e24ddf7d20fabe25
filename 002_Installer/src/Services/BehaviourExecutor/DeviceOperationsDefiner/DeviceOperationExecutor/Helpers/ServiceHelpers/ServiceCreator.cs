/*
 * Registers a Windows service by running sc.exe create with the name and binary path, and treats
 * the call as done only when the output contains SUCCESS in any case. A process that fails to
 * start, or output without that word, throws ServiceOperationException carrying the output.
 */
using Installer.Core.Models.Exceptions;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Helpers.ServiceHelpers
{
    public class ServiceCreator : IServiceCreator
    {
        public async Task CreateServiceAsync(string serviceName, string binPath)
        {
            var processStartInfo = new ProcessStartInfo
            {
                FileName = "sc.exe",
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            // Each token is a separate ArgumentList item, so each is quoted on its own; sc.exe
            // wants "binpath=" and its value as two tokens. The options type= own, error= ignore
            // and start= demand register an own-process service that is started on demand and
            // whose start errors are ignored.
            processStartInfo.ArgumentList.Add("create");
            processStartInfo.ArgumentList.Add(serviceName ?? string.Empty);
            processStartInfo.ArgumentList.Add("binpath=");
            processStartInfo.ArgumentList.Add(binPath ?? string.Empty);
            processStartInfo.ArgumentList.Add("type=");
            processStartInfo.ArgumentList.Add("own");
            processStartInfo.ArgumentList.Add("error=");
            processStartInfo.ArgumentList.Add("ignore");
            processStartInfo.ArgumentList.Add("start=");
            processStartInfo.ArgumentList.Add("demand");

            using var process = Process.Start(processStartInfo);

            if (process == null)
            {
                throw new ServiceOperationException("Problem with creating the service. The process is NULL.");
            }

            // Reading to the end waits until sc.exe closes its output.
            var processOutput = await process.StandardOutput.ReadToEndAsync().ConfigureAwait(false);

            if (processOutput?.Contains("SUCCESS", System.StringComparison.OrdinalIgnoreCase) != true)
            {
                throw new ServiceOperationException($"Problem with creating the service. Output: {processOutput}.");
            }
        }
    }
}
