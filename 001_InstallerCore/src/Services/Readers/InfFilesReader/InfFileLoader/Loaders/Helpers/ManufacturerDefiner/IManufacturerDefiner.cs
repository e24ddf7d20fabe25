/*
 * Inf-side Intel check that works on a parsed VersionSection, whereas the device-side variant
 * takes a raw string.
 */
using Installer.Core.Models.InfFileApiModels.Sections.Version;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.Helpers.ManufacturerDefiner
{
    public interface IManufacturerDefiner
    {
        bool IsIntelManufacturer(VersionSection versionSection);
    }
}
