/*
 * Chooses drivers for an Update of Display-class devices. Install queues each device's matching
 * installer INF, flagged true, built in parallel. Uninstall runs per device and concurrently and
 * gathers unused Intel driver-store drivers, flagged false, when CanUninstallOldDrivers allows. It
 * also queues the in-use INF, flagged true, only when that INF is a legacy Intel DisplayInfFile. A
 * non-legacy in-use INF is therefore not queued for removal.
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
    public class GraphicsUpdateSelector : IDriverSelector
    {
        private readonly IDriverStoreInfFileSelector _driverStoreInfFileSelector;

        public GraphicsUpdateSelector(IDriverStoreInfFileSelector driverStoreInfFileSelector)
        {
            _driverStoreInfFileSelector = driverStoreInfFileSelector ?? 
                                         throw new System.ArgumentNullException(nameof(driverStoreInfFileSelector));
        }

        public DeviceOperationType BehaviourType => DeviceOperationType.Update;
        public DeviceSetupClassType DeviceType => DeviceSetupClassType.Display;

        public ConcurrentBag<DriverDataBundle> SearchDriversToInstall(ICollection<DeviceDataBundle> devicesData)
        {
            var infsToInstall = new ConcurrentBag<DriverDataBundle>();
            // Devices with no matching installer INF add nothing.
            System.Threading.Tasks.Parallel.ForEach(devicesData, dev =>
            {
                var matchingInf = dev.MatchingInstallerInf;
                if (matchingInf != null)
                {
                    infsToInstall.Add(new DriverDataBundle(dev.Device, matchingInf, true));
                }
            });

            return infsToInstall;
        }

        public async Task<ConcurrentBag<DriverDataBundle>> SearchDriversToUninstallAsync(
            ICollection<DeviceDataBundle> devicesData)
        {
            var infsToUninstall = new ConcurrentBag<DriverDataBundle>();
            // Each async lambda starts when Task.WhenAll enumerates the sequence, and all of them
            // add to the shared ConcurrentBag.
            var selectDriversTask = devicesData.Select(async dev =>
            {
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
                
                // Example: an Intel in-use INF that IsLegacyInfFile reports as legacy is queued.
                // The same INF when not legacy is not queued, and neither is a legacy INF that is
                // not Intel.
                if (dev.InfUsedByDevice is DisplayInfFile displayInf && displayInf.IsLegacyInfFile()
                                                                     && displayInf.IsIntelManufacturer)
                {
                    infsToUninstall.Add(new DriverDataBundle(dev.Device, displayInf, true));
                }
            });
            // If any device's lookup throws, the await rethrows and the partly filled bag is
            // discarded.
            await Task.WhenAll(selectDriversTask).ConfigureAwait(false);

            return infsToUninstall;
        }
    }
}
