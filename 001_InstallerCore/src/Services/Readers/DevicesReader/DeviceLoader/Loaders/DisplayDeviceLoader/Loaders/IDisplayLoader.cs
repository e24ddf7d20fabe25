/*
 * Load step that takes the concrete DisplayDevice type, so callers must hold a DisplayDevice
 * rather than an IDevice.
 */
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceLoader.Loaders.DisplayDeviceLoader.Loaders
{
    public interface IDisplayLoader
    {
        void Load(DisplayDevice displayDevice);
    }
}
