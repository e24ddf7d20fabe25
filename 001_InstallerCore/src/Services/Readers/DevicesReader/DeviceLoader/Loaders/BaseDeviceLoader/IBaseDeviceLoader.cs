/*
 * Loads an existing BaseDevice by side effect, taking the concrete BaseDevice type rather than
 * IDevice.
 */
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceLoader.Loaders.BaseDeviceLoader
{
    public interface IBaseDeviceLoader
    {
        void Load(BaseDevice baseDevice);
    }
}
