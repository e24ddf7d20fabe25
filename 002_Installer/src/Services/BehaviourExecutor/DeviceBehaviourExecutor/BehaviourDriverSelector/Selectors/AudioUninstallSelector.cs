/*
 * Chooses drivers for uninstalling from media-class devices. Nothing is ever installed. Removal
 * covers unused Intel drivers in the driver store, unless the no-uninstall switch is set, and the
 * Intel audio driver each device currently uses. Its uninstall steps match
 * AudioStartOverSelector's one for one.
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
    public class AudioUninstallSelector : IDriverSelector
    {
        private readonly IDriverStoreInfFileSelector _driverStoreInfFileSelector;

        public AudioUninstallSelector(IDriverStoreInfFileSelector driverStoreInfFileSelector)
        {
            _driverStoreInfFileSelector = driverStoreInfFileSelector ?? throw new ArgumentNullException(nameof(driverStoreInfFileSelector));
        }

        public DeviceOperationType BehaviourType => DeviceOperationType.Uninstallation;

        public DeviceSetupClassType DeviceType => DeviceSetupClassType.Media;

        public ConcurrentBag<DriverDataBundle> SearchDriversToInstall(ICollection<DeviceDataBundle> devicesData)
        {
            // A new empty bag is returned instead of null, so callers can enumerate it unchecked.
            return new ConcurrentBag<DriverDataBundle>();
        }

        public async Task<ConcurrentBag<DriverDataBundle>> SearchDriversToUninstallAsync(ICollection<DeviceDataBundle> devicesData)
        {
            var infsToUninstall = new ConcurrentBag<DriverDataBundle>();
            await Task.WhenAll(devicesData.Select(async dev =>
            {
                // When the no-uninstall switch is set, only the in-use driver below is collected.
                if (DriverSelectorHelpers.CanUninstallOldDrivers())
                {
                    var unusedDrivers = await _driverStoreInfFileSelector.CollectUnusedIntelDriversForDeviceAsync(dev.Device).ConfigureAwait(false);
                    foreach (var inf in unusedDrivers)
                    {
                        infsToUninstall.Add(new DriverDataBundle(dev.Device, inf, false));
                    }
                }
                // The device's current Intel audio INF is queued with the flag true, unlike the
                // driver-store entries above.
                if (dev.InfUsedByDevice is MediaInfFile infFile && infFile.IsIntelAudioDriver)
                {
                    infsToUninstall.Add(new DriverDataBundle(dev.Device, infFile, true));
                }
            })).ConfigureAwait(false);
            return infsToUninstall;
        }
    }
}
