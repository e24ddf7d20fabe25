/*
 * Maps a device's inf file name to a driver store location string.
 */
namespace Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.DeviceDriverStoreLocator
{
    public interface IDeviceDriverStoreLocator
    {
        string Locate(string deviceInfName);
    }
}
