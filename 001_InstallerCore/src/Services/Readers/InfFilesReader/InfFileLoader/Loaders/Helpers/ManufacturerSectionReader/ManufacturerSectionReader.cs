/*
 * Reads the Manufacturer section of an opened INF file and wraps it, together with the info set,
 * in a ManufacturerSection model. GetInfSectionData returns read errors as an empty section rather
 * than an exception. The catch therefore only sees failures from the null check and the model
 * constructor, and it logs and rethrows them.
 */
using System;
using Installer.Core.Models.InfFileApiModels.Sections;
using Installer.Core.Models.InfFileApiModels.Sections.Manufacturer;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.Helpers.ManufacturerSectionReader
{
    public class ManufacturerSectionReader : IManufacturerSectionReader
    {
        public ManufacturerSection? Read(InfFileInfoSet infFileInfoSet)
        {
            try
            {
                if (infFileInfoSet == null)
                {
                    throw new ArgumentNullException(nameof(infFileInfoSet));
                }

                return new ManufacturerSection(
                    InfFileSectionReader.GetInfSectionData(infFileInfoSet, Constants.ManufacturerSectionName),
                    infFileInfoSet
                );
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while reading Manufacturer section.");
                throw;
            }
        }
    }
}
