/*
 * Classifies an INF file's design as DCH, DC or unknown from the directive keys of its package
 * info section. Define first checks that the section exists, then reads all of its directive keys.
 * It tests those keys for DCH before DC, and any failure is logged and ends in Unknown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models.Enums;
using Installer.Core.Models.InfFileApiModels.Directives;
using Installer.Core.Models.InfFileApiModels.Sections;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.Helpers.InfFileDesignDefiner
{
    public class InfFileDesignDefiner : IInfFileDesignDefiner
    {
        public InfFileDesignType Define(InfFileInfoSet infFileInfoSet)
        {
            try
            {
                if (infFileInfoSet == null)
                {
                    throw new ArgumentNullException(nameof(infFileInfoSet));
                }

                // Comparing with true treats both a missing section (false) and a failed check
                // (null) as Unknown.
                if (InfFileSectionReader.IsSectionExist(infFileInfoSet.InfHandle, Constants.PackageInfoSectionName) != true)
                {
                    return InfFileDesignType.Unknown;
                }

                var packageInfoDirectivesKeys = GetPackageInfoDirectiveKeys(infFileInfoSet);

                // DCH is checked first, so a section that holds both a DCH key and a DC key is
                // classified as Dch.
                if (IsDch(packageInfoDirectivesKeys))
                {
                    return InfFileDesignType.Dch;
                }

                if (IsDc(packageInfoDirectivesKeys))
                {
                    return InfFileDesignType.Dc;
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while reading design of the INF file.");
            }

            return InfFileDesignType.Unknown;
        }

        private static bool IsDch(ICollection<string> packageInfoDirectivesKeys)
        {
            // The whole key must match, ignoring case: a key of dch matches, but a key such as
            // DCHX does not.
            return packageInfoDirectivesKeys.Any(key => key.Equals("DCH", StringComparison.OrdinalIgnoreCase));
        }

        private static bool IsDc(ICollection<string> packageInfoDirectivesKeys)
        {
            return packageInfoDirectivesKeys.Any(key => key.Equals("DC", StringComparison.OrdinalIgnoreCase));
        }

        private static ICollection<string> GetPackageInfoDirectiveKeys(InfFileInfoSet infFileInfoSet)
        {
            var packageInfoSection = InfFileSectionReader.GetInfSectionData(infFileInfoSet, Constants.PackageInfoSectionName);
            // Only the keys are kept; directive values play no part in the decision.
            return packageInfoSection.Directives.Select(dir => dir.Key).ToList();
        }
    }
}
