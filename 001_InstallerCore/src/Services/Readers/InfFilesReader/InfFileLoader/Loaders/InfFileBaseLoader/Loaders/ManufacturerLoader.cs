/*
 * Sets IsIntelManufacturer on an INF file from its Version section's provider. If
 * VersionSectionLoader has already filled VersionSection, that section is reused; otherwise the
 * section is read afresh.
 */
using System;
using Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.Helpers.ManufacturerDefiner;
using Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.Helpers.VersionSectionReader;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.InfFileBaseLoader.Loaders
{
    public class ManufacturerLoader : IBaseLoader
    {
        private readonly IManufacturerDefiner _manufacturerDefiner;
        private readonly IVersionSectionReader _versionSectionReader;

        public ManufacturerLoader(IManufacturerDefiner manufacturerDefiner, IVersionSectionReader versionSectionReader)
        {
            _manufacturerDefiner = manufacturerDefiner;
            _versionSectionReader = versionSectionReader;
        }

        public void LoadProperty(InfFileBase infFile)
        {
            if (infFile == null)
            {
                throw new ArgumentNullException(nameof(infFile));
            }

            if (infFile.VersionSection == null)
            {
                // The freshly read section is used only for the flag and is not stored on the
                // file. A later caller that needs VersionSection still has to load it.
                var versionSection = _versionSectionReader.Read(infFile.InfFileInfoSet);
                infFile.IsIntelManufacturer = _manufacturerDefiner.IsIntelManufacturer(versionSection);

                return;
            }

            infFile.IsIntelManufacturer = _manufacturerDefiner.IsIntelManufacturer(infFile.VersionSection);
        }
    }
}
