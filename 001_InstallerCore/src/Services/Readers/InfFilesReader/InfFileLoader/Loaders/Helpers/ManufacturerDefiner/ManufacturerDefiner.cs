/*
 * Decides whether an INF file comes from Intel by matching the Version section's Provider against
 * a list of accepted names. The match must be exact, ignoring case. A null section or a null
 * Provider gives false.
 */
using Installer.Core.Models.InfFileApiModels.Sections.Version;
using System;
using System.Linq;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.Helpers.ManufacturerDefiner
{
    public class ManufacturerDefiner : IManufacturerDefiner
    {
        public bool IsIntelManufacturer(VersionSection? versionSection)
        {
            return Constants.IntelManufacturerPossibleNames.Any(n => versionSection?.Provider?.Equals(n, StringComparison.OrdinalIgnoreCase) ?? false);
        }
    }
}
