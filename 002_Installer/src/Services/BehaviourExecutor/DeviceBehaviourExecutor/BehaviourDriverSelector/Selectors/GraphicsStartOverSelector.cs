/*
 * Chooses drivers for a StartOver of Display-class devices. Install takes each device's matching
 * installer INF, flagged true, in parallel. Uninstall runs per device and concurrently. It
 * collects unused Intel driver-store drivers, flagged false, when CanUninstallOldDrivers allows.
 * It also adds the device's in-use INF, flagged true, whenever that INF is an Intel
 * DisplayInfFile, legacy or not. The Update selector instead removes the in-use INF only when it
 * is legacy.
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
    public class GraphicsStartOverSelector : IDriverSelector
    {
        private readonly IDriverStoreInfFileSelector _driverStoreInfFileSelector;

        public GraphicsStartOverSelector(IDriverStoreInfFileSelector driverStoreInfFileSelector)
        {
            _driverStoreInfFileSelector = driverStoreInfFileSelector ?? 
                                          throw new System.ArgumentNullException(nameof(driverStoreInfFileSelector));
        }

        public DeviceOperationType BehaviourType => DeviceOperationType.StartOver;
        public DeviceSetupClassType DeviceType => DeviceSetupClassType.Display;

        public ConcurrentBag<DriverDataBundle> SearchDriversToInstall(ICollection<DeviceDataBundle> devicesData)
        {
            var infsToInstall = new ConcurrentBag<DriverDataBundle>();
            // Devices without a matching installer INF are skipped, so the bag can hold fewer
            // entries than there are devices.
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
                
                // This check is independent of CanUninstallOldDrivers, so the in-use Intel INF is
                // queued even when old-driver cleanup is disallowed.
                if (dev.InfUsedByDevice is DisplayInfFile displayInf && displayInf.IsIntelManufacturer)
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
