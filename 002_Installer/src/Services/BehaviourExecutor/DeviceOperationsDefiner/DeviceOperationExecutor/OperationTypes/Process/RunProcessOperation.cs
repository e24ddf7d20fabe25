/*
 * Starts an external process and, when WaitOnProcessClose is set, waits for it and treats a
 * non-zero exit code as failure. An IProcessRunMethod strategy builds and checks the start info:
 * the constructor uses StandardProcess, while RunProcessFromCommandLine uses CommandLineProcess
 * and sets WaitOnProcessClose. StartProcessAsync wraps errors from verification, start and exit
 * code in InvalidOperationException, and RunAsync turns them into a result whose severity follows
 * StopOnErrors. GetReverseOperations returns a StopProcessOperation for the same path.
 */
namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.Process
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Globalization;
    using System.Threading;
    using System.Threading.Tasks;
    using Installer.Core.Models.Enums;
    using Installer.Core.Models.Results;
    using Installer.Core.Resources.Languages;
    using Installer.Core.Utilities;
    using ProcessRunMethod;

    public class RunProcessOperation : ProcessOperation,
        IReversibleOperationOnFailure,
        IReversibleOperationOnUninstall
    {
        /// <summary>
        /// Not readonly, so the factory's object initializer can replace the default
        /// StandardProcess.
        /// </summary>
        private IProcessRunMethod _processRunMethod;

        public RunProcessOperation(string binPath) : base(binPath)
        {
            this._processRunMethod = new StandardProcess();
        }

        public static RunProcessOperation RunProcessFromCommandLine(string command, string commandArguments = null)
        {
            if (string.IsNullOrWhiteSpace(command))
            {
                // Null, empty and whitespace-only commands are rejected; the exception message is
                // just the parameter name.
                throw new ArgumentException(nameof(command));
            }

            return new RunProcessOperation(command)
            {
                CommandLineArguments = commandArguments,
                WaitOnProcessClose = true,
                _processRunMethod = new CommandLineProcess()
            };
        }

        public string CommandLineArguments { get; set; }

        public bool WaitOnProcessClose { get; set; }

        public bool HideProcess { get; set; }

        public bool DisallowToRunAsReverse { get; }

        public override string OperationUiDescription =>
            string.Format(
                CultureInfo.InvariantCulture,
                Lang.OperationExecutor_RunProcessDescription,
                this.FilePath);

        public override string OperationLoggerDescription => $"Run the \"{this.FilePath}\" process";

        public override async Task<IOperationResult> RunAsync()
        {
            try
            {
                await this.StartProcessAsync()
                    .ConfigureAwait(false);
                // Without WaitOnProcessClose this line is reached as soon as the process has
                // started, so success then says nothing about its exit code.
                this.OperationHasBeenExecuted = true;

                return ResultHelpers.GetGeneralResult(Installer.Core.Models.Enums.OperationResult.Success, this.RebootType, DriverOperation.LoggerMessageOnSuccess);
            }
            catch (Exception e)
            {
                var message = $"Problem with running the the {this.FilePath} process. Reason: {e.Message}.";
                return ResultHelpers.GetGeneralResult(this.StopOnErrors ? Installer.Core.Models.Enums.OperationResult.FatalFailure : Installer.Core.Models.Enums.OperationResult.FailureButContinue, RebootType.NoReboot, message);
            }
        }

        public IList<DriverOperation> GetReverseOperations()
        {
            return new List<DriverOperation> { new StopProcessOperation(this.FilePath) };
        }

        private async Task StartProcessAsync()
        {
            // A null CommandLineArguments becomes an empty string, so the run method always
            // receives a string.
            var processStartInfo = this._processRunMethod.GetProcessStartInfo(this.FilePath, this.CommandLineArguments ?? string.Empty);
            if (this.HideProcess)
            {
                // HideProcess only changes the window style after the run method has built the
                // info.
                processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            }

            try
            {
                // Verification sits outside the start try block, so its failure is wrapped once
                // here and then goes straight to RunAsync. A missing file, for example, reads "The
                // X process is in incorrect state. Details: The 'X' file doesn't exist.."
                this._processRunMethod.VerifyProcessInfoBeforeRunning(processStartInfo);
            }
            catch (Exception e)
            {
                throw new InvalidOperationException($"The {this.FilePath} process is in incorrect state. Details: {e.Message}.");
            }

            try
            {
                // Disposing the Process object at the end of the block releases only the handle; a
                // process that was not waited for keeps running.
                using var process = new Process { StartInfo = processStartInfo };
                process.Start();

                // Redirected output is read and dropped, so a full pipe cannot block the program.
                if (processStartInfo.RedirectStandardOutput)
                {
                    process.BeginOutputReadLine();
                }

                if (processStartInfo.RedirectStandardError)
                {
                    process.BeginErrorReadLine();
                }

                if (this.WaitOnProcessClose)
                {
                    await process.WaitForExitAsync(CancellationToken.None)
                        .ConfigureAwait(false);
                    var exitCode = process.ExitCode;
                    if (exitCode != 0)
                    {
                        // Thrown inside the try block, so the catch below wraps it again. Exit
                        // code 1 ends up as "Cannot run the X process. Details: Process returned
                        // with exit code: 1.."
                        throw new InvalidOperationException($"Process returned with exit code: {exitCode}.");
                    }
                }
            }
            catch (Exception e)
            {
                throw new InvalidOperationException($"Cannot run the {this.FilePath} process. Details: {e.Message}.");
            }
        }
    }
}
