using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using System.Collections.Generic;

namespace Installer.Core.Services.Collectors.DeviceCollector
{
    /// <summary>
    /// Device-level counterpart of IDeviceBundleDetailsPreparer. It formats devices without any
    /// matched driver and returns text rather than logging it.
    /// </summary>
    public interface IDeviceDetailsPreparer
    {
        /// <summary>
        ///     Prepares detailed data about devices in order to be logged
        /// </summary>
        /// <param name="devices">Collection of devices that are being prepared</param>
        /// <param name="header">Header describing device bundles for provided configuration</param>
        /// <returns>Prepared data represented as a readymade string that can be printed out</returns>
        public string PrepareDetailedInfoAboutDevices(IEnumerable<IDevice> devices, string header);
    }
}
