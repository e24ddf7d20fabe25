/*
 * Stops a Windows service with sc.exe stop and confirms the result from the output. A reply with
 * SUCCESS or state 1 STOPPED ends the call at once, while a reply with STOP_PENDING starts polling
 * IsServiceStopped until it is true or the timeout runs out. Any other reply, or a timeout, throws
 * ServiceOperationException carrying the output.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Installer.Core.Models.Exceptions;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Helpers.ServiceHelpers
{
    public class ServiceStopper : IServiceStopper
    {
        /// <summary>
        /// Polls every 200 ms for up to 10000 ms, so about 50 checks at most.
        /// </summary>
        private const int WaitingIntervalInMilliSec = 200;
        private const int WaitingTimeoutInMilliSec = 10000;

        private readonly IServiceStatusChecker _serviceStatusChecker;

        public ServiceStopper(IServiceStatusChecker serviceStatusChecker)
        {
            _serviceStatusChecker =
                serviceStatusChecker ?? throw new ArgumentNullException(nameof(serviceStatusChecker));
        }

        public async Task StopServiceAsync(string serviceName)
        {
            var processStartInfo = new ProcessStartInfo
            {
                FileName = "sc.exe",
                RedirectStandardOutput = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            processStartInfo.ArgumentList.Add("stop");
            processStartInfo.ArgumentList.Add(serviceName ?? string.Empty);

            var process = Process.Start(processStartInfo);

            if (process == null)
            {
                throw new ServiceOperationException("Problem with stopping the service. The process is NULL.");
            }

            var processOutput = await process.StandardOutput.ReadToEndAsync().ConfigureAwait(false);

            // ": 1  STOPPED" matches the two-space STATE line that sc.exe prints for a stopped
            // service.
            if (new[] { "SUCCESS", ": 1  STOPPED" }.Any(phrase =>
                processOutput?.Contains(phrase, StringComparison.OrdinalIgnoreCase) ?? false))
            {
                return;
            }

            if (processOutput?.Contains("STOP_PENDING", StringComparison.OrdinalIgnoreCase) ?? false)
            {
                // If the condition throws, e.g. because the service is gone, the polling task
                // faults, finishes first and counts as stopped.
                var stopped = await WaitUntilAsync(() => _serviceStatusChecker.IsServiceStopped(serviceName), WaitingIntervalInMilliSec, WaitingTimeoutInMilliSec).ConfigureAwait(false);

                if (stopped)
                {
                    return;
                }
            }

            throw new ServiceOperationException($"Problem with stopping the service. Output: {processOutput}.");
        }

        /// <summary>
        /// Returns true if the condition became true before the timeout. The polling task is
        /// cancelled on timeout, and the default timeout of -1 waits forever.
        /// </summary>
        private static async Task<bool> WaitUntilAsync(Func<bool> condition, int pollingInterval = 25, int timeout = -1)
        {
            // Cancelling this token after WhenAny breaks the loop out of its delay, so polling
            // stops once the timeout wins.
            using var pollingCts = new CancellationTokenSource();
            var pollingToken = pollingCts.Token;
            var waitTask = Task.Run(async () =>
            {
                // The condition is checked before the first delay, so an already true condition
                // returns without waiting.
                while (!condition())
                {
                    await Task.Delay(pollingInterval, pollingToken).ConfigureAwait(false);
                }
            });

            // A timeout of -1 gives a delay that never completes.
            var timeoutTask = Task.Delay(timeout);

            var finishedTask = await Task.WhenAny(waitTask, timeoutTask).ConfigureAwait(false);
            pollingCts.Cancel();
            // True only when the polling task, not the timer, finished first.
            return waitTask == finishedTask;
        }
    }
}
