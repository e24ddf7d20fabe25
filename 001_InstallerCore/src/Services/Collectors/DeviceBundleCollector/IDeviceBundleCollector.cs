using Installer.Core.Models;
using System.Collections.Generic;

namespace Installer.Core.Services.Collectors.DeviceBundleCollector
{
    /// <summary>
    /// The first two bundles serve installation of the latest drivers. The last two serve repair
    /// and hold only devices whose driver is bound in the operating system. The display-and-audio
    /// and display-and-other bundles differ only in which non-display devices they add.
    /// </summary>
    public interface IDeviceBundleCollector
    {

        /// <summary>
        ///     Collects display devices that are supported by installer and audio devices being supported by installer as well
        ///     This kind of bundle is aimed to proceed with installation of the latest drivers for devices returned
        /// </summary>
        /// <returns></returns>
        public AsyncLazy<ICollection<DeviceDataBundle>> DisplayAndAudioDevicesSupportedByInstaller { get; }

        /// <summary>
        ///     Collects display devices that are supported by installer and all other devices that are bound to any driver,
        ///     This kind of bundle is aimed to proceed with installation of the latest drivers for devices returned
        /// </summary>
        /// <returns></returns>
        public AsyncLazy<ICollection<DeviceDataBundle>> DisplayAndOtherDevicesSupportedByInstaller { get; }

        /// <summary>
        ///     Collects display devices that are supported by installer and their latest driver are bound in operating system,
        ///     This kind of bundle is aimed to proceed with device driver repair - reinstallation of the latest drivers for supported
        ///     devices
        /// </summary>
        /// <returns></returns>
        public AsyncLazy<ICollection<DeviceDataBundle>> IntelDisplayDevicesSupportedByInstallerWithDriversInUse { get; }

        /// <summary>
        ///     Collects display devices that are supported by installer and audio devices being supported by installer as well
        ///     In case of the latest driver for display devices and their corresponding audio devices
        ///     are illed in operating system (or just one of them) AND have driver bound in operating system,
        ///     This kind of bundle is aimed to proceed with device driver repair - reinstallation of the latest drivers for supported
        ///     devices
        /// </summary>
        /// <returns></returns>
        public AsyncLazy<ICollection<DeviceDataBundle>> AudioDevicesSupportedByInstallerWithDriverInUse { get; }
    }
}
