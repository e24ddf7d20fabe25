/*
 * Reads one typed device property, chosen by a GenericDevicePropertyKey, for the device described
 * by a DeviceInfo.
 */
using Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.DeviceManagerApi;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.DevicePropertyLoader
{
    public interface IDevicePropertyGetter
    {
        T TryGetProperty<T>(GenericDevicePropertyKey property, DeviceInfo deviceInfo);
    }
}
