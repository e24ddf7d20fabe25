/*
 * Declares how a process is launched: build a ProcessStartInfo from a file path and arguments,
 * then verify that info before the process runs.
 */
using System.Diagnostics;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.Process.ProcessRunMethod
{
    public interface IProcessRunMethod
    {
        ProcessStartInfo GetProcessStartInfo(string filePath, string arguments);

        void VerifyProcessInfoBeforeRunning(ProcessStartInfo processInfo);
    }
}
