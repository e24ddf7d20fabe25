/*
 * Declares an executor for one DeviceType that runs a DeviceOperationType over device bundles and
 * returns the resulting BehaviourDataBundle.
 */
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.Executors
{
    public interface IOpsExecutor
    {
        /// <summary>
        /// Integer used to rank this executor among the others.
        /// </summary>
        int ExecutionOrder { get; }

        DeviceSetupClassType DeviceType { get; }

        Task<BehaviourDataBundle> ExecuteAsync(DeviceOperationType deviceOperationType, ICollection<DeviceDataBundle> dataBundles, CancellationToken cancellationToken);
    }
}
