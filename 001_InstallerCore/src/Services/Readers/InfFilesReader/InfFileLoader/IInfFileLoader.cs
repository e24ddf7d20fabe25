/*
 * Loads data into an existing IInfFile by side effect.
 */
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader
{
    public interface IInfFileLoader
    {
        void Load(IInfFile infFile);
    }
}
