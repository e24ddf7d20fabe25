/*
 * Builds the DestinationDirs section model for an opened INF file from the raw section lines that
 * InfFileSectionReader returns. GetInfSectionData swallows read errors and returns an unnamed
 * empty section. As a result, only failures in the null check or the DestinationDirsSection
 * constructor reach the catch, where they are logged and rethrown.
 */
using System;
using Installer.Core.Models.InfFileApiModels.Sections;
using Installer.Core.Models.InfFileApiModels.Sections.DestinationDirs;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.Helpers.DestinationDirsSectionReader
{
    public class DestinationDirsSectionReader : IDestinationDirsSectionReader
    {
        public DestinationDirsSection Read(InfFileInfoSet infFileInfoSet)
        {
            try
            {
                if (infFileInfoSet is null)
                {
                    throw new ArgumentNullException(nameof(infFileInfoSet));
                }

                return new DestinationDirsSection(
                    InfFileSectionReader.GetInfSectionData(infFileInfoSet, Constants.DestinationDirsSectionName),
                    infFileInfoSet
                );
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while reading DestinationDirs section.");
                throw;
            }
        }
    }
}
