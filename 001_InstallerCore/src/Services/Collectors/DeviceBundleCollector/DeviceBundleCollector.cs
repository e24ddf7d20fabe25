/*
 * Builds lists of device bundles the installer can act on. Each list starts from one of
 * IDevicesCollector's device lists and passes it to IDeviceInfFileMatcher to pair each device with
 * INF files. It then keeps the bundles that have a matching installer INF and pass the list's own
 * condition, sorts display devices first, and logs the result through
 * IDeviceBundleDetailsPreparer. The constructor only hands factories to AsyncLazy, so constructing
 * the collector does no device or INF work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Services.Collectors.DeviceCollector;
using Installer.Core.Services.DeviceInfFileMatcher;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Collectors.DeviceBundleCollector
{
    /// <summary>
    /// A device is supported when an installer INF matches it, and has a driver in use when its
    /// driver store INF is known. Display devices come first in every list.
    /// </summary>
    public class DeviceBundleCollector : IDeviceBundleCollector
    {
        private readonly IDevicesCollector _devicesCollector;
        private readonly IDeviceInfFileMatcher _deviceInfFileMatcher;
        private readonly IDeviceBundleDetailsPreparer _deviceBundleDetailsPreparer;

        public DeviceBundleCollector(IDevicesCollector devicesCollector, IDeviceInfFileMatcher deviceInfFileMatcher,
            IDeviceBundleDetailsPreparer deviceBundleDetailsPreparer)
        {
            _devicesCollector = devicesCollector ?? throw new ArgumentNullException(nameof(devicesCollector));
            _deviceInfFileMatcher = deviceInfFileMatcher ?? throw new ArgumentNullException(nameof(deviceInfFileMatcher));
            _deviceBundleDetailsPreparer = deviceBundleDetailsPreparer ?? throw new ArgumentNullException(nameof(deviceBundleDetailsPreparer));

            // Keeps display and media class bundles from GfxAndOtherDevices. Bundles of other
            // classes, which that device list also carries, drop out here.
            DisplayAndAudioDevicesSupportedByInstaller = new AsyncLazy<ICollection<DeviceDataBundle>>(() => SelectBundlesAsync(
                _devicesCollector.GfxAndOtherDevices, b => IsOfClass(b, DeviceSetupClassType.Display) || IsOfClass(b, DeviceSetupClassType.Media),
                "Display and audio devices supported by the installer:"));
            // The condition accepts every bundle, so this list is simply every device in
            // GfxAndOtherDevices that has a matching installer INF, whatever its class.
            DisplayAndOtherDevicesSupportedByInstaller = new AsyncLazy<ICollection<DeviceDataBundle>>(() => SelectBundlesAsync(
                _devicesCollector.GfxAndOtherDevices, b => true, "Display and other devices supported by the installer:"));
            // Needs the display class and a known driver in use. The source list holds only
            // display devices that pass the IsIntel test, plus other classes, and the class test
            // here removes those other classes.
            IntelDisplayDevicesSupportedByInstallerWithDriversInUse = new AsyncLazy<ICollection<DeviceDataBundle>>(() => SelectBundlesAsync(
                _devicesCollector.IntelGfxAndOtherDevices, b => IsOfClass(b, DeviceSetupClassType.Display) && b.InfUsedByDevice != null,
                "Intel display devices supported by the installer with drivers in use:"));
            // Same shape for the media class, taken from IntelAudioAndOtherDevices, which holds
            // only media devices that pass the IsIntel test.
            AudioDevicesSupportedByInstallerWithDriverInUse = new AsyncLazy<ICollection<DeviceDataBundle>>(() => SelectBundlesAsync(
                _devicesCollector.IntelAudioAndOtherDevices, b => IsOfClass(b, DeviceSetupClassType.Media) && b.InfUsedByDevice != null,
                "Audio devices supported by the installer with drivers in use:"));
        }

        public AsyncLazy<ICollection<DeviceDataBundle>> DisplayAndAudioDevicesSupportedByInstaller { get; }

        public AsyncLazy<ICollection<DeviceDataBundle>> DisplayAndOtherDevicesSupportedByInstaller { get; }

        public AsyncLazy<ICollection<DeviceDataBundle>> IntelDisplayDevicesSupportedByInstallerWithDriversInUse { get; }

        public AsyncLazy<ICollection<DeviceDataBundle>> AudioDevicesSupportedByInstallerWithDriverInUse { get; }

        /// <summary>
        /// Compares only the device's setup class; the kind of INF attached to the bundle plays no
        /// part.
        /// </summary>
        private static bool IsOfClass(DeviceDataBundle bundle, DeviceSetupClassType setupClassType) => bundle.Device.SetupClassType == setupClassType;

        private async Task<ICollection<DeviceDataBundle>> SelectBundlesAsync(AsyncLazy<ICollection<IDevice>> devices,
            Func<DeviceDataBundle, bool> condition, string header)
        {
            // Awaits the device list, then matches the whole list at once. The installer INF test
            // runs before the caller's condition, so every condition sees a bundle with
            // MatchingInstallerInf set. OrderBy on a bool puts false (display) before true, and
            // OrderBy is stable, so each group keeps the matcher's order. Example: [media A,
            // display B, network C] becomes [B, A, C].
            var bundles = (await _deviceInfFileMatcher.MatchDriversForDevicesAsync(await devices).ConfigureAwait(false))
                .Where(b => b.MatchingInstallerInf != null && condition(b))
                .OrderBy(b => !IsOfClass(b, DeviceSetupClassType.Display))
                .ToList();

            // The log entry is written each time this method runs. If the preparer fails, it
            // returns an empty string, and that empty message is what gets logged.
            Logger.Message(_deviceBundleDetailsPreparer.PrepareDetailedInfoAboutDeviceBundles(bundles, header));
            return bundles;
        }
    }
}
