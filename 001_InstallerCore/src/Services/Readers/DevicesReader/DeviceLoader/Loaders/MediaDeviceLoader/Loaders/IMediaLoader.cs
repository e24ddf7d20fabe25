/*
 * Load step that takes the concrete MediaDevice type and acts on it by side effect.
 */
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceLoader.Loaders.MediaDeviceLoader.Loaders
{
    public interface IMediaLoader
    {
        void Load(MediaDevice mediaDevice);
    }
}
