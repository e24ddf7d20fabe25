/*
 * Load step for the concrete MediaInfFile type, acting on the passed file by side effect.
 */
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.MediaInfFileLoader.Loaders
{
    public interface IMediaLoader
    {
        void Load(MediaInfFile mediaInfFile);
    }
}
