namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.Process.ProcessRunMethod
{
    using System;
    using System.Diagnostics;

    /// <summary>
    /// Runs the quoted path and arguments as a single cmd /C line, with no window and with output
    /// redirected. For example, "x.bat" with "-q" becomes "/C ""x.bat" -q"", which cmd reads as
    /// "x.bat" -q.
    /// </summary>
    public class CommandLineProcess : IProcessRunMethod
    {
        public ProcessStartInfo GetProcessStartInfo(string filePath, string arguments)
        {
            return new ProcessStartInfo
            {
                FileName = "cmd.exe",
                Arguments = $"/C \"\"{filePath}\" {arguments}\"",
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };
        }

        /// <summary>
        /// Only null is checked here, because the file may be a command that cmd resolves rather
        /// than a path on disk.
        /// </summary>
        public void VerifyProcessInfoBeforeRunning(ProcessStartInfo processInfo)
        {
            if (processInfo == null)
            {
                throw new ArgumentNullException(nameof(processInfo));
            }
        }
    }
}
