/*
 * One of the base loaders: it reads the DestinationDirs section from the file's info set and
 * stores it on the INF object.
 */
using System;
using Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.Helpers.DestinationDirsSectionReader;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.InfFileBaseLoader.Loaders
{
    public class DestinationDirsSectionLoader : IBaseLoader
    {
        private readonly IDestinationDirsSectionReader _destinationDirsSectionReader;

        public DestinationDirsSectionLoader(IDestinationDirsSectionReader destinationDirsSectionReader)
        {
            _destinationDirsSectionReader = destinationDirsSectionReader ?? throw new ArgumentNullException(nameof(destinationDirsSectionReader));
        }

        public void LoadProperty(InfFileBase infFile)
        {
            if (infFile == null)
            {
                throw new ArgumentNullException(nameof(infFile));
            }

            // The section is read through InfFileInfoSet, not the path, so the factory must assign
            // the info set before loading.
            infFile.DestinationDirsSection = _destinationDirsSectionReader.Read(infFile.InfFileInfoSet);
        }
    }
}
