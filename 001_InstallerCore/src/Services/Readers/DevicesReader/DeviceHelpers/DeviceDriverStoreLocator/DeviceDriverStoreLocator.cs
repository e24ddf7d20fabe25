using System;
using Installer.Core.Utilities.Logging;
using Installer.Core.WindowsApi.SetupApi;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.DeviceDriverStoreLocator
{
    public class DeviceDriverStoreLocator : IDeviceDriverStoreLocator
    {
        /// <summary>
        /// Null for a device without a driver, or when the package is not in the driver store.
        /// </summary>
        public string Locate(string deviceInfName)
        {
            try
            {
                return string.IsNullOrEmpty(deviceInfName) ? null : SetupApi.GetInfDriverStoreLocation(deviceInfName);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception, $"Something went wrong while locating \"{deviceInfName}\" in the driver store.");
            }

            return null;
        }
    }
}
