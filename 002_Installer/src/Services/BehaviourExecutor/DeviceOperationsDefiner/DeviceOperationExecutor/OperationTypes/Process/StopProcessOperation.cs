/*
 * Stops a running process whose main module path matches FilePath, and can verify afterwards that
 * none is left. RunAsync returns success early when the file no longer exists. Otherwise it scans
 * all processes, kills the first match and waits up to ProcessTimeout for it to exit. The scan and
 * VerifyOperationResults share IsProcessToBeStopped, which skips processes whose module cannot be
 * read. Finding no matching process is also a success.
 */
namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.Process
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using Core.Utilities.Logging;
    using Installer.Core.Models.Enums;
    using Installer.Core.Models.Results;
    using Installer.Core.Resources.Languages;
    using Installer.Core.Utilities;

    public class StopProcessOperation : ProcessOperation, IVerifiableOperation
    {
        private const int Win32ExceptionUnableToEnumerateProcessModulesErrorCode = unchecked((int)0x80004005);
        private const int Win32ExceptionAccessIsDeniedErrorCode = 5;
        private const int InvalidOperationExceptionProcessHasExitedHResult = unchecked((int)0x80131509);

        public StopProcessOperation(string binPath) : base(binPath)
        {
        }

        public override string OperationUiDescription =>
            string.Format(
                CultureInfo.InvariantCulture,
                Lang.OperationExecutor_StopProcessDescription,
                this.FilePath);

        public override string OperationLoggerDescription =>
            $"Stop the \"{this.FilePath}\" process";

        public override async Task<IOperationResult> RunAsync()
        {
            try
            {
                if (this.NoNeedToStopProcess())
                {
                    return ResultHelpers.GetGeneralResult(Installer.Core.Models.Enums.OperationResult.Success, this.RebootType, DriverOperation.LoggerMessageOnSuccess);
                }

                // Only the first match is stopped. If more instances run, VerifyOperationResults
                // still finds them and throws when errors are not ignored.
                var process = Process.GetProcesses()
                    .ToList()
                    .FirstOrDefault(this.IsProcessToBeStopped);

                if (process != null)
                {
                    await this.StopProcessAsync(process)
                        .ConfigureAwait(false);
                    this.OperationHasBeenExecuted = true;
                }

                return ResultHelpers.GetGeneralResult(Installer.Core.Models.Enums.OperationResult.Success, this.RebootType, DriverOperation.LoggerMessageOnSuccess);
            }
            catch (Exception e)
            {
                var message = $"There was a problem with stopping process. Reason: {e.Message}.";
                return ResultHelpers.GetGeneralResult(this.StopOnErrors ? Installer.Core.Models.Enums.OperationResult.FatalFailure : Installer.Core.Models.Enums.OperationResult.FailureButContinue, RebootType.NoReboot, message);
            }
        }

        public void VerifyOperationResults()
        {
            if (this.ProcessStillRunsButShouldNot())
            {
                throw new DriverOperationException($"The '{this.FilePath}' process is still running.");
            }
        }

        private bool ProcessStillRunsButShouldNot()
        {
            return Process.GetProcesses().ToList().Any(this.IsProcessToBeStopped)
                   && this.StopOnErrors;
        }

        /// <summary>
        /// Kill is issued before the wait.
        /// </summary>
        private async Task StopProcessAsync(Process process)
        {
            // The token is cancelled after ProcessTimeout, ten seconds. WaitForExitAsync then
            // throws, and RunAsync reports that as a failure.
            using var processKillCts = new CancellationTokenSource();
            processKillCts.CancelAfter(this.ProcessTimeout);

            process.Kill();
            await process.WaitForExitAsync(processKillCts.Token).ConfigureAwait(false);
        }

        private bool IsProcessToBeStopped(Process process)
        {
            try
            {
                // Reading MainModule can throw for processes that cannot be inspected; the catches
                // below turn the named cases into a plain no-match.
                if (process.MainModule == null)
                {
                    return false;
                }
            }
            catch (Win32Exception e)
            {
                if (e.NativeErrorCode == Win32ExceptionUnableToEnumerateProcessModulesErrorCode
                    || e.NativeErrorCode == Win32ExceptionAccessIsDeniedErrorCode)
                {
                    return false;
                }

                // Any other Win32Exception is logged but still counts as no match, so one
                // unreadable process does not stop the scan.
                Logger.Warning($"Cannot check if process is stopped. Reason: {e.Message}.");
                return false;
            }
            catch (InvalidOperationException e)
            {
                // Any other InvalidOperationException falls through to the comparison below, which
                // reads MainModule again outside any try block.
                if (e.HResult == InvalidOperationExceptionProcessHasExitedHResult)
                {
                    return false;
                }
            }

            // Compares paths ordinally, ignoring case. C:\App\Tool.exe matches c:\app\TOOL.EXE,
            // but a relative tool.exe does not match a full module path.
            return (process.MainModule?.FileName ?? string.Empty).Equals(this.FilePath, StringComparison.OrdinalIgnoreCase);
        }

        private bool NoNeedToStopProcess()
        {
            // A FilePath with no file on disk is taken to have no running process, so the scan is
            // skipped.
            return !File.Exists(this.FilePath);
        }
    }
}
