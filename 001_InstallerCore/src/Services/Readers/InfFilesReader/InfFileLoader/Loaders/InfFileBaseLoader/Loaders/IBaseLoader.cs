/*
 * Loads a property onto a given InfFileBase through a single void LoadProperty call.
 */
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.InfFileBaseLoader.Loaders
{
    public interface IBaseLoader
    {
        void LoadProperty(InfFileBase infFile);
    }
}
