/*
 * Load step for the concrete DisplayInfFile type, acting on the passed file by side effect.
 */
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.DisplayInfFileLoader.Loaders
{
    public interface IDisplayLoader
    {
        void Load(DisplayInfFile displayInfFile);
    }
}
