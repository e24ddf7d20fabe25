/*
 * Expands one ManufacturerSection into a collection of ModelsSection objects, so a single
 * manufacturer entry can yield several models sections.
 */
using System.Collections.Generic;
using Installer.Core.Models.InfFileApiModels.Sections.Manufacturer;
using Installer.Core.Models.InfFileApiModels.Sections.Models;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.Helpers.ModelsSectionsReader
{
    public interface IModelsSectionsReader
    {
        ICollection<ModelsSection> Read(ManufacturerSection manufacturerSection);
    }
}
