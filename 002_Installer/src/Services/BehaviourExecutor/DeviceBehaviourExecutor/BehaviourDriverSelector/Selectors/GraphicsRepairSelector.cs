/*
 * Chooses drivers for a Repair of Display-class devices, working from the INF each device
 * currently uses. Install keeps the in-use DisplayInfFile unless it is legacy, in which case the
 * matching installer INF is used instead. Uninstall first gathers unused Intel drivers from the
 * driver store, flagged false, when CanUninstallOldDrivers allows. It also queues the in-use INF
 * itself, flagged true, when that INF is a legacy Intel one. Devices whose in-use INF is not a
 * DisplayInfFile are skipped by both searches.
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
    public class GraphicsRepairSelector : IDriverSelector
    {
        private readonly IDriverStoreInfFileSelector _driverStoreInfFileSelector;

        public GraphicsRepairSelector(IDriverStoreInfFileSelector driverStoreInfFileSelector)
        {
            _driverStoreInfFileSelector = driverStoreInfFileSelector ?? 
                                         throw new System.ArgumentNullException(nameof(driverStoreInfFileSelector));
        }

        public DeviceOperationType BehaviourType => DeviceOperationType.Repair;
        public DeviceSetupClassType DeviceType => DeviceSetupClassType.Display;

        public ConcurrentBag<DriverDataBundle> SearchDriversToInstall(ICollection<DeviceDataBundle> devicesData)
        {
            var infsToInstall = new ConcurrentBag<DriverDataBundle>();
            System.Threading.Tasks.Parallel.ForEach(devicesData, dev =>
            {
                // The pattern match skips devices with no INF in use or a non-display one, even
                // when they have a matching installer INF.
                if (dev.InfUsedByDevice is DisplayInfFile usedInf)
                {
                    // Example: a legacy in-use INF with a matching installer INF gives that
                    // matching INF, while a non-legacy in-use INF is selected as it is.
                    var selectedInf = usedInf.IsLegacyInfFile()
                        ? dev.MatchingInstallerInf
                        : usedInf;

                    // Null only when the in-use INF is legacy and no matching installer INF
                    // exists, and then the device gets nothing to install.
                    if (selectedInf != null)
                    {
                        infsToInstall.Add(new DriverDataBundle(dev.Device, selectedInf, true));
                    }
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
                var usedInf = dev.InfUsedByDevice as DisplayInfFile;
                if (usedInf != null)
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
                    
                    // This mirrors the install search, where a legacy in-use INF is swapped for
                    // the matching installer INF; here a legacy Intel one is queued for removal
                    // with flag true.
                    if (usedInf.IsLegacyInfFile() && usedInf.IsIntelManufacturer)
                    {
                        infsToUninstall.Add(new DriverDataBundle(dev.Device, usedInf, true));
                    }

                }
            });
            // If any device's lookup throws, the await rethrows and no bag is returned.
            await Task.WhenAll(selectDriversTask).ConfigureAwait(false);

            return infsToUninstall;
        }
    }
}
