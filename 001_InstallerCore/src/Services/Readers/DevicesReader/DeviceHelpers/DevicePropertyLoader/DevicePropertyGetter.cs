using System;
using Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.DeviceManagerApi;
using Installer.Core.Utilities.Logging;
using Installer.Core.WindowsApi.SetupApi;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.DevicePropertyLoader
{
    public class DevicePropertyGetter : IDevicePropertyGetter
    {
        /// <summary>
        /// Gives default(T) when the property is missing, of another type, or cannot be read.
        /// </summary>
        public T TryGetProperty<T>(GenericDevicePropertyKey property, DeviceInfo deviceInfo)
        {
            try
            {
                return SetupApi.GetDeviceProperty(deviceInfo, property) is T value ? value : default;
            }
            catch (Exception exception)
            {
                Logger.Exception(exception, $"Something went wrong while reading device property {property.FormatId} {property.PropertyId}.");
            }

            return default;
        }
    }
}
