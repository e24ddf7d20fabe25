/*
 * Chooses drivers for Uninstallation of Display-class devices, and nothing is installed. For each
 * device, run concurrently, the uninstall search collects unused Intel driver-store drivers,
 * flagged false, when CanUninstallOldDrivers allows. It also adds the device's in-use INF, flagged
 * true, when that INF is an Intel DisplayInfFile. An in-use INF that is not Intel is never queued.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Services.DeviceInfFileMatcher.DriverStoreInfSelector;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourDriverSelector.Selectors
{
    public class GraphicsUninstallSelector : IDriverSelector
    {
        private readonly IDriverStoreInfFileSelector _driverStoreInfFileSelector;

        public GraphicsUninstallSelector(IDriverStoreInfFileSelector driverStoreInfFileSelector)
        {
            _driverStoreInfFileSelector = driverStoreInfFileSelector ?? 
                                         throw new System.ArgumentNullException(nameof(driverStoreInfFileSelector));
        }

        public DeviceOperationType BehaviourType => DeviceOperationType.Uninstallation;
        public DeviceSetupClassType DeviceType => DeviceSetupClassType.Display;

        /// <summary>
        /// Returns a fresh empty bag on every call and never reads devicesData.
        /// </summary>
        public ConcurrentBag<DriverDataBundle> SearchDriversToInstall(ICollection<DeviceDataBundle> devicesData)
        {
            // no drivers to install
            return new ConcurrentBag<DriverDataBundle> ();
        }

        public async Task<ConcurrentBag<DriverDataBundle>> SearchDriversToUninstallAsync(
            ICollection<DeviceDataBundle> devicesData)
        {
            var infsToUninstall = new ConcurrentBag<DriverDataBundle>();
            var selectDriversTask = devicesData.Select(async dev =>
            {
                // When cleanup is disallowed, only the in-use Intel INF below can still be queued.
                if (DriverSelectorHelpers.CanUninstallOldDrivers())
                {
                    var searchedInfsForDevice =
                        await _driverStoreInfFileSelector.CollectUnusedIntelDriversForDeviceAsync(dev.Device)
                                                         .ConfigureAwait(false);
                    foreach (var f in searchedInfsForDevice)
                    {
                        infsToUninstall.Add(new DriverDataBundle(dev.Device, f, false));
                    }
                }
                
                // Legacy status is not checked here, so every Intel display INF in use is queued
                // for removal.
                if (dev.InfUsedByDevice is DisplayInfFile displayInf && displayInf.IsIntelManufacturer)
                {
                    infsToUninstall.Add(new DriverDataBundle(dev.Device, displayInf, true));
                }
            });
            // If any device's lookup throws, the await rethrows and no bag is returned.
            await Task.WhenAll(selectDriversTask).ConfigureAwait(false);

            return infsToUninstall;
        }
    }
}
