/*
 * Builds an IDevice asynchronously from a DeviceInfo and returns it wrapped in a Task the caller
 * must await.
 */
using System.Threading.Tasks;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.DeviceManagerApi;

namespace Installer.Core.Services.Readers.DevicesReader
{
    public interface IDeviceFactory
    {
        Task<IDevice> CreateDeviceAsync(DeviceInfo deviceInfo);
    }
}
