/*
 * Pairs each device with the INF file it currently uses and the first matching INF file from the
 * installer directory, packing both into a DeviceDataBundle. MatchDriversForDevicesAsync starts
 * one task per device and awaits them all together; each task runs the driver-store selector and
 * the installer selector concurrently before building its bundle. Results are added to a
 * concurrent bag, so the returned order need not follow the input order. Any exception is logged
 * with every device's display name, and the caller then gets an empty list, never a partial one.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Services.DeviceInfFileMatcher.DriverStoreInfSelector;
using Installer.Core.Services.DeviceInfFileMatcher.InstallerInfSelector;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.DeviceInfFileMatcher
{
    /// <summary>
    /// Match all devices with appropriate INF files.
    /// </summary>
    public class DeviceInfFileMatcher : IDeviceInfFileMatcher
    {
        private readonly IDriverStoreInfFileSelector _driverStoreInfFileSelector;
        private readonly IInstallerInfSelector _installerInfFileSelector;

        /// <summary>
        /// Constructor with IOC.
        /// </summary>
        /// <param name="driverStoreInfFileSelector"></param>
        /// <param name="installerInfFileSelector"></param>
        public DeviceInfFileMatcher(
            IDriverStoreInfFileSelector driverStoreInfFileSelector,
            IInstallerInfSelector installerInfFileSelector)
        {
            // Both selectors are required, so a missing dependency fails when the object is built,
            // not later during matching.
            _driverStoreInfFileSelector = driverStoreInfFileSelector ?? throw new ArgumentNullException(nameof(driverStoreInfFileSelector));
            _installerInfFileSelector = installerInfFileSelector ?? throw new ArgumentNullException(nameof(installerInfFileSelector));
        }

        /// <inheritdoc />
        public async Task<ICollection<DeviceDataBundle>> MatchDriversForDevicesAsync(IEnumerable<IDevice> devices)
        {
            try
            {
                var deviceDataBundles = new ConcurrentBag<DeviceDataBundle>();

                // The per-device tasks run concurrently and can resume on pool threads after
                // ConfigureAwait(false), which is why the shared collection is a ConcurrentBag and
                // not a List.
                await Task.WhenAll(devices.Select(async (IDevice dev) =>
                {
                    deviceDataBundles.Add(await MatchDriversForSingleDeviceAsync(dev).ConfigureAwait(false));
                })).ConfigureAwait(false);

                // Task.WhenAll has completed every add by this point, so the bag is copied into a
                // list that holds one bundle per device.
                return deviceDataBundles.ToList();
            }
            catch (Exception exception)
            {
                LogException(devices, exception);
            }

            // Reached only after an exception; bundles already collected for other devices are
            // discarded.
            return new List<DeviceDataBundle>();
        }

        private static void LogException(IEnumerable<IDevice> devices, Exception exception)
        {
            // A device without a display name appears as "NULL", so each device still takes one
            // line in the log.
            IEnumerable<string?> names = devices.Select(d => d.DisplayName ?? "NULL");
            var namesString = string.Join("\n", names);
            Logger.Exception(
                exception,
                $"Something went wrong while finding INF file used by device and matching INF file in installer directory.\n" +
                $"Devices:\n{namesString}");
        }

        private async Task<DeviceDataBundle> MatchDriversForSingleDeviceAsync(IDevice device)
        {
            // Both lookups are started before either is awaited, so they overlap instead of
            // running one after the other.
            var collectingInfFileInUseTask = _driverStoreInfFileSelector.CollectDriverInUseForDeviceAsync(device).ConfigureAwait(false);
            var matchingInfsTask = _installerInfFileSelector.GetMatchingInfFilesForDeviceAsync(device).ConfigureAwait(false);

            IInfFile infInUse = await collectingInfFileInUseTask;
            ICollection<IInfFile> matchingInfs = await matchingInfsTask;

            // The shown selectors sort newest version first, so FirstOrDefault takes the highest
            // version; it gives null when nothing matched.
            return new DeviceDataBundle(infInUse, device, matchingInfs.FirstOrDefault());
        }
    }
}
