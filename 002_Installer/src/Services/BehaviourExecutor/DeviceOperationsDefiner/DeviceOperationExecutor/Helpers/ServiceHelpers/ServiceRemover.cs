/*
 * Removes a Windows service with sc.exe delete and then, if the service is still listed by the
 * status checker, forcibly ends its process. The forced path asks sc.exe queryex for the service's
 * process id, parses it, and runs taskkill with /f through cmd.exe, checking each tool's text
 * output for a success phrase. Any step that cannot start its process, lacks the expected phrase
 * or yields no PID throws ServiceOperationException.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Installer.Core.Models.Exceptions;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Helpers.ServiceHelpers
{
    public class ServiceRemover : IServiceRemover
    {
        private readonly IServiceStatusChecker _serviceStatusChecker;

        public ServiceRemover(IServiceStatusChecker serviceStatusChecker)
        {
            // The checker decides whether the kill path runs; a null one throws
            // ArgumentNullException.
            _serviceStatusChecker = serviceStatusChecker ?? throw new ArgumentNullException(nameof(serviceStatusChecker));
        }

        public async Task DeleteServiceAsync(string serviceName)
        {
            var processStartInfo = new ProcessStartInfo
            {
                FileName = "sc.exe",
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            processStartInfo.ArgumentList.Add("delete");
            // A null name is passed as an empty argument.
            processStartInfo.ArgumentList.Add(serviceName ?? string.Empty);

            var process = Process.Start(processStartInfo);

            if (process == null)
            {
                throw new ServiceOperationException("Problem with starting the service. The process is NULL.");
            }

            var processOutput = await process.StandardOutput.ReadToEndAsync().ConfigureAwait(false);

            // Output lacking SUCCESS, in any case, throws here and the kill path is never reached.
            if (processOutput?.Contains("SUCCESS", StringComparison.OrdinalIgnoreCase) != true)
            {
                throw new ServiceOperationException($"Problem with starting the service. Output: {processOutput}.");
            }

            // sc.exe delete on a running service only marks it for deletion, so it can still be
            // listed; ending its process lets the removal complete.
            if (_serviceStatusChecker.ServiceExists(serviceName))
            {
                await KillServiceAsync(serviceName).ConfigureAwait(false);
            }
        }

        private static async Task KillServiceAsync(string serviceName)
        {
            var processStartInfo = new ProcessStartInfo
            {
                FileName = "sc.exe",
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            processStartInfo.ArgumentList.Add("queryex");
            processStartInfo.ArgumentList.Add(serviceName ?? string.Empty);

            using var process = Process.Start(processStartInfo);

            if (process == null)
            {
                throw new ServiceOperationException("Problem with killing the service. The process is NULL.");
            }

            // This step waits for the process to exit before reading its output.
            await process.WaitForExitAsync().ConfigureAwait(false);
            var processOutput = await process.StandardOutput.ReadToEndAsync().ConfigureAwait(false);

            if (processOutput?.Contains("PID", StringComparison.OrdinalIgnoreCase) != true)
            {
                throw new ServiceOperationException($"Cannot force the {serviceName} to be closed.");
            }

            processOutput ??= string.Empty;
            // e.g. a queryex line "PID                : 4321" matches with Pid = 4321; at least
            // one space is required on each side of the colon.
            var matchPid = Regex.Match(processOutput, @"PID +\: +(?<Pid>\d+)");

            if (!matchPid.Success)
            {
                throw new ServiceOperationException($"Problem with extracting PID for the '{serviceName}' service.");
            }

            // The group holds only digits, so parsing fails only for a number too large for int.
            var processId = int.Parse(matchPid.Groups["Pid"].Value, NumberStyles.Integer, CultureInfo.InvariantCulture);

            // /f forces termination; the check below looks for taskkill's "has been terminated"
            // phrase in the output.
            processStartInfo = new ProcessStartInfo
            {
                FileName = "cmd.exe",
                Arguments = $"/C taskkill /PId {processId} /f",
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            using var killProcess = Process.Start(processStartInfo);

            if (killProcess == null)
            {
                throw new ServiceOperationException("Problem with killing the service. The process is NULL.");
            }

            await killProcess.WaitForExitAsync().ConfigureAwait(false);
            processOutput = await killProcess.StandardOutput.ReadToEndAsync().ConfigureAwait(false);

            if (processOutput?.Contains("has been terminated", StringComparison.OrdinalIgnoreCase) != true)
            {
                throw new ServiceOperationException("Cannot force the '" + serviceName + " 'to be closed.");
            }
        }
    }
}
