/*
 * Inf loader keyed by DeviceSetupClassType: LoaderTarget names its setup class, and Load acts on
 * any IInfFile.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders
{
    public interface ILoader
    {
        DeviceSetupClassType LoaderTarget { get; }

        void Load(IInfFile infFile);
    }
}
