/*
 * Works out a device's graphics product family from its driver INF. The INF chosen for the
 * installer is preferred, with the INF the device currently uses as the fallback. The
 * compatibility validation manager finds the models entry in that INF that matches the device, and
 * the entry's install section name is looked up in ProductFamiliesDefinitions. An unrecognised
 * section name gives GfxProductFamily.Unknown, while any failure along the way is logged and gives
 * null, so callers can tell the two cases apart.
 */
using System;
using System.Collections.Generic;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers.GfxProductFamilyReader
{
    public class GfxProductFamilyReader : IGfxProductFamilyReader
    {
        private readonly ICompatibilityValidationManager _compatibilityValidationManager;

        public GfxProductFamilyReader(ICompatibilityValidationManager compatibilityValidationManager)
        {
            _compatibilityValidationManager = compatibilityValidationManager;
        }

        public GfxProductFamily? GetProductFamily(DeviceDataBundle deviceDataBundle)
        {
            try
            {
                // Every throw in this try, including those from FindInstallSectionName, ends in
                // the catch below, so none of them reaches the caller.
                if (deviceDataBundle == null)
                {
                    throw new ArgumentNullException(nameof(deviceDataBundle));
                }

                var device = deviceDataBundle.Device;

                // InfUsedByDevice is used only when MatchingInstallerInf is null. With neither, no
                // family can be read.
                var inf = deviceDataBundle.MatchingInstallerInf;
                if (inf == null)
                {
                    inf = deviceDataBundle.InfUsedByDevice;
                    if (inf == null)
                    {
                        throw new InvalidOperationException($"Cannot find driver for device = {device.DisplayName ?? "NULL"}");
                    }
                }

                var installSectionName = FindInstallSectionName(device, inf);

                // The lookup is an exact, case-sensitive match under the dictionary's default
                // string comparer. For example, "iTGLD_w10_DS_DOD" gives Tigerlake, while
                // "itgld_w10_ds" or any unlisted name gives Unknown.
                if (ProductFamiliesDefinitions.ContainsKey(installSectionName))
                {
                    return ProductFamiliesDefinitions[installSectionName];
                }
                return GfxProductFamily.Unknown;
            }
            catch (Exception exception)
            {
                Logger.Exception(exception, "Something went wrong while getting product family");
            }

            return null;
        }

        /// <summary>
        /// Returns the install section named by the INF models entry that the compatibility
        /// validation manager matches to the device. No matching entry, or an entry with a null or
        /// empty section name, throws InvalidOperationException, which GetProductFamily catches.
        /// </summary>
        private string FindInstallSectionName(IDevice device, IInfFile inf)
        {
            var matchingModel = _compatibilityValidationManager.MatchingModelsEntryForDevice(device, inf);
            if (matchingModel == null)
            {
                throw new InvalidOperationException($"Cannot find model entry for device = \"{device.DisplayName}\" and INF file = \"{inf.InfFilePath ?? "NULL"}\".");
            }

            var installSectionName = matchingModel.InstallSectionName;
            if (string.IsNullOrEmpty(installSectionName))
            {
                throw new InvalidOperationException($"Cannot find install section name for device = \"{device.DisplayName}\" and INF file = \"{inf.InfFilePath ?? "NULL"}\".");
            }

            return installSectionName;
        }

        /// <summary>
        /// Keys are install section names, and several may share a family, for example the plain
        /// and _DOD variants. A duplicate key would make the initializer's Add throw when the class
        /// is initialized, so every later use of the type would fail.
        /// </summary>
        private static readonly IDictionary<string, GfxProductFamily> ProductFamiliesDefinitions = new Dictionary<string, GfxProductFamily>
        {
            { "iSKLD_w10_DS",      GfxProductFamily.Skylake },
            { "iBXTD_w10_DS",      GfxProductFamily.Broxton },
            { "iKBLD_w10_DS",      GfxProductFamily.Kabylake },
            { "iAMLD_w10_DS",      GfxProductFamily.Amberlake },
            { "iCFL_w10_DS",       GfxProductFamily.Coffeelake },
            { "iCML_w10_DS",       GfxProductFamily.Cometlake },
            { "iWHL_w10_DS",       GfxProductFamily.Whiskeylake },
            { "iGLKD_w10_DS",      GfxProductFamily.Skylake },
            { "iGLVD_w10_DS",      GfxProductFamily.Geminilake },
            { "iICLD_w10_DS_N",    GfxProductFamily.Icelake },
            { "iTGLD_w10_DS",      GfxProductFamily.Tigerlake },
            { "iTGLD_w10_DS_DOD",  GfxProductFamily.Tigerlake },
            { "iLKFD_w10_DS",      GfxProductFamily.Lakefield },
            { "iLKFD_w10_DS_DOD",  GfxProductFamily.Lakefield },
            { "iLKFRD_w10_DS",     GfxProductFamily.Lakefield },
            { "iEHLD_w10_DS",      GfxProductFamily.Jasperlake },
            { "iEHLD_w10_DS_DOD",  GfxProductFamily.Jasperlake },
            { "iJSLD_w10_DS",      GfxProductFamily.Jasperlake },
            { "iJSLD_w10_DS_DOD",  GfxProductFamily.Jasperlake },
            { "iRYFD_w10_DS",      GfxProductFamily.Ryefield },
            { "iRKLD_w10_DS",      GfxProductFamily.Ryefield },
            { "iRKLD_w10_DS_DOD",  GfxProductFamily.Ryefield },
            { "iADLSD_w10_DS",     GfxProductFamily.IGFX_39 },
            { "iADLPD_w10_DS",     GfxProductFamily.IGFX_40 },
            { "iADLPD_w10_DS_DOD", GfxProductFamily.IGFX_40 },
            { "iRPLPD_w10_DS",     GfxProductFamily.Rocketlake },
            { "iRPLPD_w10_DS_DOD", GfxProductFamily.Rocketlake },
            { "iRPLSD_w10_DS",     GfxProductFamily.Rocketlake },
            { "iMTL_w10_DS",       GfxProductFamily.ML },
            { "iLNL_w10_DS",       GfxProductFamily.LL },
            { "iDG1D_w10_DS",      GfxProductFamily.Dg1 },
            { "iDG2D_w10_DS",      GfxProductFamily.IGFX_37 }
        };
    }
}
