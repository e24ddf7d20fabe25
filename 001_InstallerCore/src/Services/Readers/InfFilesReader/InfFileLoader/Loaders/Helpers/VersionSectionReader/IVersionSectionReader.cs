/*
 * Reads the Version section out of an InfFileInfoSet; the inf-side Intel manufacturer check takes
 * this result as input.
 */
using Installer.Core.Models.InfFileApiModels.Sections.Version;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.Helpers.VersionSectionReader
{
    public interface IVersionSectionReader
    {
        VersionSection Read(InfFileInfoSet infFileInfoSet);
    }
}
