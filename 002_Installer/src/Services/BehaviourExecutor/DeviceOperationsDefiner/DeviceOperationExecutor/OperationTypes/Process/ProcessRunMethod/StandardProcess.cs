/*
 * Builds a ProcessStartInfo that starts the file directly with its arguments and redirected
 * standard error, and checks before the start that the file exists.
 */
namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.Process.ProcessRunMethod
{
    using System;
    using System.Diagnostics;
    using System.IO;

    public class StandardProcess : IProcessRunMethod
    {
        public ProcessStartInfo GetProcessStartInfo(string filePath, string arguments)
        {
            return new ProcessStartInfo
            {
                FileName = filePath,
                Arguments = arguments,
                RedirectStandardError = true
            };
        }

        public void VerifyProcessInfoBeforeRunning(ProcessStartInfo processInfo)
        {
            if (processInfo == null)
            {
                throw new ArgumentNullException(nameof(processInfo));
            }

            // File.Exists resolves a relative name against the current directory and does not
            // search PATH. A bare name such as tool.exe therefore fails here unless it sits in
            // that directory.
            if (!File.Exists(processInfo.FileName))
            {
                throw new FileNotFoundException($"The '{processInfo.FileName}' file doesn't exist.");
            }
        }
    }
}
