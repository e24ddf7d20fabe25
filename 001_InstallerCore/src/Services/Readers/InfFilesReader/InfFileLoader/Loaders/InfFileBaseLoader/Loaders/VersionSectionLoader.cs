/*
 * Reads the Version section of an INF file and stores it on the file, overwriting any previous
 * value. When ManufacturerLoader runs afterwards, it reuses this stored section instead of reading
 * it again.
 */
using System;
using Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.Helpers.VersionSectionReader;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.InfFileBaseLoader.Loaders
{
    public class VersionSectionLoader : IBaseLoader
    {
        private readonly IVersionSectionReader _versionSectionReader;

        public VersionSectionLoader(IVersionSectionReader versionSectionReader)
        {
            _versionSectionReader = versionSectionReader;
        }

        public void LoadProperty(InfFileBase infFile)
        {
            if (infFile == null)
            {
                throw new ArgumentNullException(nameof(infFile));
            }

            infFile.VersionSection = _versionSectionReader.Read(infFile.InfFileInfoSet);
        }
    }
}
