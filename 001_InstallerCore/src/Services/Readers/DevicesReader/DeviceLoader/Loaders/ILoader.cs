/*
 * Loader keyed by a DeviceSetupClassType: LoaderTarget names the setup class it serves, and Load
 * accepts any IDevice.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceLoader.Loaders
{
    public interface ILoader
    {
        DeviceSetupClassType LoaderTarget { get; }

        void Load(IDevice device);
    }
}
