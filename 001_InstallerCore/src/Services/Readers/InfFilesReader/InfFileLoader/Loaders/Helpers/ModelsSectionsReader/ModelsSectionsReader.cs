/*
 * Flattens the models sections of every manufacturer entry into one list. It returns an empty list
 * when the Manufacturer section or its entries are null.
 */
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models.InfFileApiModels.Sections.Manufacturer;
using Installer.Core.Models.InfFileApiModels.Sections.Models;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.Helpers.ModelsSectionsReader
{
    public class ModelsSectionsReader : IModelsSectionsReader
    {
        public ICollection<ModelsSection> Read(ManufacturerSection? manufacturerSection)
        {
            return manufacturerSection?.ManufacturerEntries?.SelectMany(ent => ent.ModelsSections).ToList() ?? new List<ModelsSection>();
        }
    }
}
