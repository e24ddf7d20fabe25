/*
 * Declares the audio parts of a behaviour: a skip check, a main step, post steps, and an installer
 * and uninstaller that act on driver bundles. The main and post steps return bare tasks, so their
 * output must land in the shared BehaviourDataBundle. The post steps take no CancellationToken, so
 * this signature gives no way to cancel them.
 */
using Installer.Core.Models;
using Installer.Core.Models.Results;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.Executors.Audio.Helpers
{
    public interface IAudioInstaller
    {
        Task<IOperationResult> InstallDriversAsync(ICollection<DriverDataBundle> driversToInstall, CancellationToken cancellationToken);
    }

    public interface IAudioMainOpsExecutor
    {
        Task ExecuteMainOperationAsync(BehaviourDataBundle behaviourDataBundle, CancellationToken cancellationToken);
    }

    public interface IAudioOpsSkipper
    {
        bool SkipExecution(BehaviourDataBundle behaviourDataBundle);
    }

    public interface IAudioPostOpsExecutor
    {
        Task ExecutePostOperationsAsync(BehaviourDataBundle behaviourDataBundle);
    }

    public interface IAudioUninstaller
    {
        Task<IOperationResult> UninstallDriversAsync(ICollection<DriverDataBundle> driversToUninstall, CancellationToken cancellationToken);
    }
}
