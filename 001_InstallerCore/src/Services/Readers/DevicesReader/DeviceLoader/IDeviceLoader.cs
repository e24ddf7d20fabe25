/*
 * Loads data into an existing IDevice; because Load is void, it works only by side effect.
 */
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceLoader
{
    public interface IDeviceLoader
    {
        void Load(IDevice device);
    }
}
