/*
 * Reads the Manufacturer section of an INF file through its info set and stores it on the file,
 * replacing any value already there. A null file throws ArgumentNullException. Reader exceptions,
 * which the reader has already logged, pass through to the caller.
 */
using System;
using Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.Helpers.ManufacturerSectionReader;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.InfFileBaseLoader.Loaders
{
    public class ManufacturerSectionLoader : IBaseLoader
    {
        private readonly IManufacturerSectionReader _manufacturerSectionReader;

        public ManufacturerSectionLoader(IManufacturerSectionReader manufacturerSectionReader)
        {
            _manufacturerSectionReader = manufacturerSectionReader;
        }

        public void LoadProperty(InfFileBase infFile)
        {
            if (infFile == null)
            {
                throw new ArgumentNullException(nameof(infFile));
            }

            infFile.ManufacturerSection = _manufacturerSectionReader.Read(infFile.InfFileInfoSet);
        }
    }
}
