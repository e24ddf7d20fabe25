using System.Collections.Generic;
using System.Linq;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;

namespace Installer.Core.Models.InfFileApiModels.Sections.Manufacturer
{
    public class ManufacturerSection : SectionBase
    {
        public ManufacturerSection(SectionBase section, InfFileInfoSet infFileInfoSet) : base(section)
        {
            // Every directive becomes one entry, in the same order. The list is built once, so
            // later changes to Directives are not reflected.
            ManufacturerEntries = Directives.Select(d => new ManufacturerEntry(d, infFileInfoSet)).ToList();
        }

        public ICollection<ManufacturerEntry> ManufacturerEntries { get; }
    }
}
