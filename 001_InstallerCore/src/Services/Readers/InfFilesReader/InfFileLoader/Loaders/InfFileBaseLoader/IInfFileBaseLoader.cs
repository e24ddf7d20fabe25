/*
 * Loads an existing InfFileBase by side effect, taking the concrete base type rather than
 * IInfFile.
 */
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.InfFileBaseLoader
{
    public interface IInfFileBaseLoader
    {
        void Load(InfFileBase infFile);
    }
}
