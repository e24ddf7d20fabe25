using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models.InfFileApiModels.Directives;
using Installer.Core.Models.InfFileApiModels.Sections.Models;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;

namespace Installer.Core.Models.InfFileApiModels.Sections.Manufacturer
{
    /// <summary>
    /// One line "manufacturer = models-section-name[, TargetOSVersion, ...]". The models sections
    /// are read at construction: one per TargetOSVersion decoration, or the undecorated one when
    /// the line has none.
    /// </summary>
    public class ManufacturerEntry
    {
        public ManufacturerEntry(DirectiveBase directive, InfFileInfoSet infFileInfoSet)
        {
            var modelsSectionName = directive.Values.FirstOrDefault();
            var targetOsVersions = directive.Values.Skip(1).ToList();

            ModelsSections = targetOsVersions.Count == 0
                ? new List<ModelsSection> { new ModelsSection(InfFileSectionReader.GetInfSectionData(infFileInfoSet, modelsSectionName), null) }
                : targetOsVersions
                    .Select(os => new ModelsSection(InfFileSectionReader.GetInfSectionData(infFileInfoSet, $"{modelsSectionName}.{os}"), os))
                    .ToList();
        }

        public ICollection<ModelsSection> ModelsSections { get; }
    }
}
