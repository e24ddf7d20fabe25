/*
 * Fills ModelsSections on an INF file from its Manufacturer section. It reuses the section stored
 * by ManufacturerSectionLoader when one is present and reads one otherwise. Running
 * ManufacturerSectionLoader first avoids reading the same section twice.
 */
using System;
using Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.Helpers.ManufacturerSectionReader;
using Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.Helpers.ModelsSectionsReader;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.InfFileBaseLoader.Loaders
{
    public class ModelsSectionsLoader : IBaseLoader
    {
        private readonly IModelsSectionsReader _modelsSectionsReader;
        private readonly IManufacturerSectionReader _manufacturerSectionReader;

        public ModelsSectionsLoader(IModelsSectionsReader modelsSectionsReader, IManufacturerSectionReader manufacturerSectionReader)
        {
            _modelsSectionsReader = modelsSectionsReader;
            _manufacturerSectionReader = manufacturerSectionReader;
        }

        public void LoadProperty(InfFileBase infFile)
        {
            if (infFile == null)
            {
                throw new ArgumentNullException(nameof(infFile));
            }

            if (infFile.ManufacturerSection == null)
            {
                // This section is used only to derive the models sections and is not stored on the
                // file. If the reader returns null, ModelsSections keeps its previous value.
                var manufacturerSection = _manufacturerSectionReader.Read(infFile.InfFileInfoSet);
                if (manufacturerSection is not null)
                {
                    infFile.ModelsSections = _modelsSectionsReader.Read(manufacturerSection);
                }
                return;
            }

            infFile.ModelsSections = _modelsSectionsReader.Read(infFile.ManufacturerSection);
        }
    }
}
