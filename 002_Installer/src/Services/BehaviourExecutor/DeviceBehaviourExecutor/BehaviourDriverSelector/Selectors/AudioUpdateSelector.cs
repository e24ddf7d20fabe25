/*
 * Chooses drivers for an Update of Media-class devices. For install, each device with a matching
 * installer INF yields one bundle with that INF flagged true, built in parallel into a thread-safe
 * bag. For uninstall, each device contributes the unused Intel drivers the driver-store selector
 * finds for it, flagged false, when DriverSelectorHelpers.CanUninstallOldDrivers allows. The
 * per-device lookups run concurrently and are awaited together, and the order inside the returned
 * bags is not defined.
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
    public class AudioUpdateSelector : IDriverSelector
    {
        private readonly IDriverStoreInfFileSelector _driverStoreInfFileSelector;

        public AudioUpdateSelector(IDriverStoreInfFileSelector driverStoreInfFileSelector)
        {
            // A null selector fails here at construction rather than at the first uninstall
            // search.
            _driverStoreInfFileSelector = driverStoreInfFileSelector ?? 
                                          throw new System.ArgumentNullException(nameof(driverStoreInfFileSelector));
        }

        public DeviceOperationType BehaviourType => DeviceOperationType.Update;
        public DeviceSetupClassType DeviceType => DeviceSetupClassType.Media;

        public ConcurrentBag<DriverDataBundle> SearchDriversToInstall(ICollection<DeviceDataBundle> devicesData)
        {
            var infsToInstall = new ConcurrentBag<DriverDataBundle>();
            // Parallel.ForEach may add from several threads at once, which is why results go into
            // a ConcurrentBag.
            System.Threading.Tasks.Parallel.ForEach(devicesData, (dev) =>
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
            // Select only builds the sequence; each async lambda starts when Task.WhenAll
            // enumerates it, and all of them add to the shared bag.
            var selectDriversTask = devicesData.Select(async dev =>
            {
                // When this returns false, the device contributes nothing, so the bag can come
                // back empty.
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
            });
            // If any lookup throws, this await rethrows it and the partly filled bag is not
            // returned.
            await Task.WhenAll(selectDriversTask).ConfigureAwait(false);

            return infsToUninstall;
        }
    }
}
