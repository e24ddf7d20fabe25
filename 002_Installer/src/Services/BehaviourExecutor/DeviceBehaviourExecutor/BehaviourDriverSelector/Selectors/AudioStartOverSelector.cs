/*
 * Chooses drivers for starting over on media-class devices. It installs the INF in each device's
 * MatchingInstallerInf. It uninstalls both unused Intel drivers from the driver store and the
 * Intel audio driver the device currently uses. Install checks run through Parallel.ForEach and
 * uninstall lookups run as concurrent tasks, so both results are collected in ConcurrentBags with
 * no defined order.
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
    public class AudioStartOverSelector : IDriverSelector
    {
        private readonly IDriverStoreInfFileSelector _driverStoreInfFileSelector;

        public AudioStartOverSelector(IDriverStoreInfFileSelector driverStoreInfFileSelector)
        {
            _driverStoreInfFileSelector = driverStoreInfFileSelector ?? throw new ArgumentNullException(nameof(driverStoreInfFileSelector));
        }

        public DeviceOperationType BehaviourType => DeviceOperationType.StartOver;

        public DeviceSetupClassType DeviceType => DeviceSetupClassType.Media;

        public ConcurrentBag<DriverDataBundle> SearchDriversToInstall(ICollection<DeviceDataBundle> devicesData)
        {
            var infsToInstall = new ConcurrentBag<DriverDataBundle>();
            Parallel.ForEach(devicesData, dev =>
            {
                IInfFile foundInf = dev.MatchingInstallerInf;
                // A device with no MatchingInstallerInf gets nothing installed.
                if (foundInf != null)
                {
                    infsToInstall.Add(new DriverDataBundle(dev.Device, foundInf, true));
                }
            });
            return infsToInstall;
        }

        public async Task<ConcurrentBag<DriverDataBundle>> SearchDriversToUninstallAsync(ICollection<DeviceDataBundle> devicesData)
        {
            var infsToUninstall = new ConcurrentBag<DriverDataBundle>();
            await Task.WhenAll(devicesData.Select(async dev =>
            {
                // Only the driver-store cleanup depends on the no-uninstall switch; the in-use
                // driver below is queued whatever the switch says.
                if (DriverSelectorHelpers.CanUninstallOldDrivers())
                {
                    var unusedDrivers = await _driverStoreInfFileSelector.CollectUnusedIntelDriversForDeviceAsync(dev.Device).ConfigureAwait(false);
                    foreach (var inf in unusedDrivers)
                    {
                        infsToUninstall.Add(new DriverDataBundle(dev.Device, inf, false));
                    }
                }
                // Unlike repair, the driver in use is queued for removal too, flagged true, so one
                // device can add both false and true entries to the bag.
                if (dev.InfUsedByDevice is MediaInfFile infFile && infFile.IsIntelAudioDriver)
                {
                    infsToUninstall.Add(new DriverDataBundle(dev.Device, infFile, true));
                }
            })).ConfigureAwait(false);
            return infsToUninstall;
        }
    }
}
