/*
 * Declares the graphics parts of a behaviour: a synchronous skip check, a cancellable main step,
 * post steps that take no token, and an installer and uninstaller that act on driver bundles and
 * return an IOperationResult.
 */
using Installer.Core.Models;
using Installer.Core.Models.Results;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.Executors.Graphics.Helpers
{
    public interface IGraphicsInstaller
    {
        Task<IOperationResult> InstallAsync(ICollection<DriverDataBundle> driversToInstall, CancellationToken cancellationToken);
    }

    public interface IGraphicsMainOpsExecutor
    {
        /// <summary>
        /// Returns a bare Task, so the results of the main step must be recorded in the passed
        /// BehaviourDataBundle.
        /// </summary>
        Task ExecuteAsync(BehaviourDataBundle behaviourDataBundle, CancellationToken cancellationToken);
    }

    public interface IGraphicsOpsSkipper
    {
        bool SkipExecution(BehaviourDataBundle behaviourDataBundle);
    }

    public interface IGraphicsPostOpsExecutor
    {
        Task ExecuteAsync(BehaviourDataBundle behaviourDataBundle);
    }

    public interface IGraphicsUninstaller
    {
        Task<IOperationResult> UninstallDriversAsync(ICollection<DriverDataBundle> driversToUninstall, CancellationToken cancellationToken);
    }
}
