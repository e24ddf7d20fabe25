/*
 * Declares a driver selector, keyed by BehaviourType and DeviceType, that turns device bundles
 * into driver bundles. The install search is synchronous and the uninstall search is asynchronous;
 * both return a ConcurrentBag, which allows concurrent adds and keeps no order.
 */
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourDriverSelector.Selectors
{
    public interface IDriverSelector
    {
        DeviceOperationType BehaviourType { get; }

        DeviceSetupClassType DeviceType { get; }

        ConcurrentBag<DriverDataBundle> SearchDriversToInstall(ICollection<DeviceDataBundle> devicesData);

        Task<ConcurrentBag<DriverDataBundle>> SearchDriversToUninstallAsync(ICollection<DeviceDataBundle> devicesData);
    }
}
