/*
 * Classifies a DCH graphics INF file as integrated, discrete, unified or unknown from the install
 * section names its models entries use. Define asks the injected OS validator for the models
 * sections it reports as supporting the OS and flattens their entries into one list. It then tests
 * that list once for each of the two fixed section names. A match for both gives Unified, a match
 * for one gives that kind, and no match or any failure gives Unknown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models.Enums;
using Installer.Core.Models.InfFileApiModels.Sections.Models;
using Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator.Validators;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers.GfxPurposeDefiner
{
    public class GfxDchPurposeDefiner : IGfxDchPurposeDefiner
    {
        /// <summary>
        /// Each entry's install section name is compared with this constant ordinally, ignoring
        /// case; any match marks the file as serving integrated devices.
        /// </summary>
        private const string IntegratedPlatformInstallSectionName = "iSKLD_w10_DS";
        private const string DiscretePlatformInstallSectionName = "iDG1D_w10_DS";

        private readonly IOperatingSystemInfValidator _operatingSystemInfValidator;

        public GfxDchPurposeDefiner(IOperatingSystemInfValidator operatingSystemInfValidator)
        {
            _operatingSystemInfValidator = operatingSystemInfValidator;
        }

        public GfxDchInfFilePurpose Define(DisplayInfFile infFile)
        {
            // Every exception is logged and swallowed here, including the two argument checks
            // below, so callers get Unknown instead of an exception.
            try
            {
                if (infFile == null)
                {
                    throw new ArgumentNullException(nameof(infFile));
                }

                if (infFile.DesignType != InfFileDesignType.Dch)
                {
                    throw new InvalidOperationException("The INF file is not DCH.");
                }

                var modelsEntriesThatSupportOs = GetModelsEntriesThatSupportOs(infFile);

                var isIntegratedDevice = IsIntegratedDevicesFor(modelsEntriesThatSupportOs);
                var isDiscreteDevice = IsDiscreteDevicesFor(modelsEntriesThatSupportOs);

                // Example: entries naming iSKLD_w10_DS and IDG1D_W10_DS match both constants
                // despite the case difference, so the result is Unified.
                if (isIntegratedDevice && isDiscreteDevice)
                {
                    return GfxDchInfFilePurpose.Unified;
                }

                if (isIntegratedDevice)
                {
                    return GfxDchInfFilePurpose.Integrated;
                }

                if (isDiscreteDevice)
                {
                    return GfxDchInfFilePurpose.Discrete;
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while defining the purpose of the graphics INF file.");
            }

            return GfxDchInfFilePurpose.Unknown;
        }

        private static bool IsIntegratedDevicesFor(IEnumerable<ModelsEntry> modelsEntries)
        {
            // An entry with a null install section name counts as no match instead of throwing.
            return modelsEntries.Any(e => e.InstallSectionName?.Equals(IntegratedPlatformInstallSectionName, StringComparison.OrdinalIgnoreCase) ?? false);
        }

        private static bool IsDiscreteDevicesFor(IEnumerable<ModelsEntry> modelsEntries)
        {
            return modelsEntries.Any(e => e.InstallSectionName?.Equals(DiscretePlatformInstallSectionName, StringComparison.OrdinalIgnoreCase) ?? false);
        }

        private ICollection<ModelsEntry> GetModelsEntriesThatSupportOs(IInfFile infFile)
        {
            // The result is materialized to a list so that both Any scans reuse one result instead
            // of querying the validator twice.
            return _operatingSystemInfValidator.GetModelsSectionsSupportingOs(infFile).SelectMany(m => m.ModelsEntries).ToList();
        }
    }
}
