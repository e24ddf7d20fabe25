/*
 * Reads the Version section of an opened INF file and wraps the raw lines in a VersionSection
 * model. A failed section read returns an empty SectionBase rather than an exception. The catch,
 * which logs and rethrows, therefore only sees the null argument and the model constructor.
 */
using System;
using Installer.Core.Models.InfFileApiModels.Sections;
using Installer.Core.Models.InfFileApiModels.Sections.Version;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.Helpers.VersionSectionReader
{
    public class VersionSectionReader : IVersionSectionReader
    {
        public VersionSection? Read(InfFileInfoSet infFileInfoSet)
        {
            try
            {
                if (infFileInfoSet == null)
                {
                    throw new ArgumentNullException(nameof(infFileInfoSet));
                }

                return new VersionSection(
                    InfFileSectionReader.GetInfSectionData(infFileInfoSet, Constants.VersionSectionName)
                );
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while reading Version section.");
                throw;
            }
        }
    }
}
