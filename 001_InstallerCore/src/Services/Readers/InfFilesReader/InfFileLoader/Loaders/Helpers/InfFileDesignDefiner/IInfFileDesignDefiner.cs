/*
 * Picks an InfFileDesignType for an inf file from its InfFileInfoSet, returning an enum value
 * rather than a bool.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.Helpers.InfFileDesignDefiner
{
    public interface IInfFileDesignDefiner
    {
        InfFileDesignType Define(InfFileInfoSet infFileInfoSet);
    }
}
