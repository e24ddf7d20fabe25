/*
 * Reads the present devices through SetupApi and the device factory, then offers three filtered
 * views of them; each view is built lazily, logged with its header and returned. The views differ
 * only in which display and media devices they keep; devices of every other class appear in all
 * three. All three await the same _presentDevices AsyncLazy rather than each reading devices on
 * its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.DevicesReader;
using Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.ManufacturerDefiner;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Utilities.Logging;
using Installer.Core.WindowsApi.SetupApi;

namespace Installer.Core.Services.Collectors.DeviceCollector
{
    /// <summary>
    /// The present devices are read once. "Other" devices are those of every class but display and
    /// media; the display devices of GfxAndOtherDevices are those of any maker, so that a device
    /// still without the maker's driver is found too.
    /// </summary>
    public class DevicesCollector : IDevicesCollector
    {
        private readonly IDeviceFactory _deviceFactory;
        private readonly IManufacturerDefiner _manufacturerDefiner;
        private readonly IDeviceDetailsPreparer _deviceDetailsPreparer;
        /// <summary>
        /// Source for all three views. It is built from CollectPresentDevicesAsync and is not
        /// exposed outside the class.
        /// </summary>
        private readonly AsyncLazy<ICollection<IDevice>> _presentDevices;

        public DevicesCollector(IDeviceFactory deviceFactory, IManufacturerDefiner manufacturerDefiner, IDeviceDetailsPreparer deviceDetailsPreparer)
        {
            _deviceFactory = deviceFactory ?? throw new ArgumentNullException(nameof(deviceFactory));
            _manufacturerDefiner = manufacturerDefiner ?? throw new ArgumentNullException(nameof(manufacturerDefiner));
            _deviceDetailsPreparer = deviceDetailsPreparer ?? throw new ArgumentNullException(nameof(deviceDetailsPreparer));

            _presentDevices = new AsyncLazy<ICollection<IDevice>>(CollectPresentDevicesAsync);
            // Keeps other classes plus display devices that pass IsIntel; media devices are
            // dropped whatever their maker.
            IntelGfxAndOtherDevices = new AsyncLazy<ICollection<IDevice>>(() => SelectDevicesAsync(
                d => IsOther(d) || (d.SetupClassType == DeviceSetupClassType.Display && IsIntel(d)), "Intel graphics and other devices:"));
            // Mirror of the view above: other classes plus media devices that pass IsIntel;
            // display devices are dropped.
            IntelAudioAndOtherDevices = new AsyncLazy<ICollection<IDevice>>(() => SelectDevicesAsync(
                d => IsOther(d) || (d.SetupClassType == DeviceSetupClassType.Media && IsIntel(d)), "Intel audio and other devices:"));
            // Keeps display devices of any maker, media devices only when IsIntel passes, and all
            // other classes. Example: a display device from another maker is in this view but not
            // in IntelGfxAndOtherDevices.
            GfxAndOtherDevices = new AsyncLazy<ICollection<IDevice>>(() => SelectDevicesAsync(
                d => IsOther(d) || d.SetupClassType == DeviceSetupClassType.Display || (d.SetupClassType == DeviceSetupClassType.Media && IsIntel(d)),
                "Graphics, Intel audio and other devices:"));
        }

        public AsyncLazy<ICollection<IDevice>> IntelGfxAndOtherDevices { get; }

        public AsyncLazy<ICollection<IDevice>> IntelAudioAndOtherDevices { get; }

        public AsyncLazy<ICollection<IDevice>> GfxAndOtherDevices { get; }

        /// <summary>
        /// Every setup class value except these two counts as other.
        /// </summary>
        private static bool IsOther(IDevice device) =>
            device.SetupClassType != DeviceSetupClassType.Display && device.SetupClassType != DeviceSetupClassType.Media;

        /// <summary>
        /// Evaluated per device each time a view is built, so the manufacturer test runs again for
        /// every view that needs it.
        /// </summary>
        private bool IsIntel(IDevice device) => _manufacturerDefiner.IsIntelManufacturer(device.Manufacturer);

        private async Task<ICollection<IDevice>> SelectDevicesAsync(Func<IDevice, bool> condition, string header)
        {
            // ToList copies into a new list, so each view is its own list over the same device
            // objects.
            var devices = (await _presentDevices).Where(condition).ToList();
            Logger.Message(_deviceDetailsPreparer.PrepareDetailedInfoAboutDevices(devices, header));
            return devices;
        }

        /// <summary>
        /// Devices that cannot be created are left out; any other failure gives an empty list.
        /// </summary>
        private async Task<ICollection<IDevice>> CollectPresentDevicesAsync()
        {
            try
            {
                // Task.WhenAll enumerates the Select, so every device creation starts before any
                // is awaited. A null result is removed on the next line, but an exception from any
                // single creation fails the whole WhenAll and lands in the catch.
                var devices = await Task.WhenAll(SetupApi.GetPresentDevices().Select(_deviceFactory.CreateDeviceAsync)).ConfigureAwait(false);
                return devices.Where(d => d != null).ToList();
            }
            catch (Exception exception)
            {
                Logger.Exception(exception, "Something went wrong while collecting the present devices.");
            }

            // Reached only after an exception, since the try returns on success.
            return new List<IDevice>();
        }
    }
}
