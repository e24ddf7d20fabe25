/*
 * Loads a property onto a given BaseDevice through a single void LoadProperty call.
 */
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceLoader.Loaders.BaseDeviceLoader.Loaders
{
    public interface IBaseLoader
    {
        void LoadProperty(BaseDevice baseDevice);
    }
}
