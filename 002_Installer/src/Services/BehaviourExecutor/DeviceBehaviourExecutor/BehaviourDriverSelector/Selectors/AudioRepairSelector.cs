/*
 * Chooses drivers for a repair of media-class devices. For install, it takes the audio INF each
 * device already uses, when that INF is a MediaInfFile flagged as an Intel audio driver. For
 * uninstall, it collects unused Intel drivers from the driver store unless the no-uninstall switch
 * is set. It is one of the IDriverSelector candidates that BehaviourDriverSelector matches by
 * BehaviourType and DeviceType.
 */
using System;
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
    public class AudioRepairSelector : IDriverSelector
    {
        private readonly IDriverStoreInfFileSelector _driverStoreInfFileSelector;

        public AudioRepairSelector(IDriverStoreInfFileSelector driverStoreInfFileSelector)
        {
            _driverStoreInfFileSelector = driverStoreInfFileSelector ?? throw new ArgumentNullException(nameof(driverStoreInfFileSelector));
        }

        public DeviceOperationType BehaviourType => DeviceOperationType.Repair;

        public DeviceSetupClassType DeviceType => DeviceSetupClassType.Media;

        public ConcurrentBag<DriverDataBundle> SearchDriversToInstall(ICollection<DeviceDataBundle> devicesData)
        {
            var infsToInstall = new ConcurrentBag<DriverDataBundle>();
            // Devices are checked in parallel, so results go into a ConcurrentBag and their order
            // is not defined.
            Parallel.ForEach(devicesData, dev =>
            {
                // Devices whose current INF is not an Intel audio MediaInfFile contribute nothing.
                if (dev.InfUsedByDevice is MediaInfFile infFile && infFile.IsIntelAudioDriver)
                {
                    infsToInstall.Add(new DriverDataBundle(dev.Device, infFile, true));
                }
            });
            return infsToInstall;
        }

        public async Task<ConcurrentBag<DriverDataBundle>> SearchDriversToUninstallAsync(ICollection<DeviceDataBundle> devicesData)
        {
            var infsToUninstall = new ConcurrentBag<DriverDataBundle>();
            // Each device's driver-store lookup runs concurrently, and WhenAll waits for all of
            // them before the bag is returned.
            await Task.WhenAll(devicesData.Select(async dev =>
            {
                // The switch is read again for each device; when it is set, the uninstall bag
                // stays empty.
                if (DriverSelectorHelpers.CanUninstallOldDrivers())
                {
                    var unusedDrivers = await _driverStoreInfFileSelector.CollectUnusedIntelDriversForDeviceAsync(dev.Device).ConfigureAwait(false);
                    foreach (var inf in unusedDrivers)
                    {
                        infsToUninstall.Add(new DriverDataBundle(dev.Device, inf, false));
                    }
                }
            })).ConfigureAwait(false);
            return infsToUninstall;
        }
    }
}
