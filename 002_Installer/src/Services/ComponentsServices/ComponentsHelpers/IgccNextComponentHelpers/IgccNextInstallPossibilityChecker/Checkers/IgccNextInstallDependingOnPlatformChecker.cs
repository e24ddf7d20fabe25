/*
 * Decides whether IGCC Next can be installed on this machine by looking at the devices the
 * installer supports. The result is true as soon as one of them is a display device whose graphics
 * core family is Gen9 or later. The device list comes from an awaited property on the device
 * bundle collector, and each bundle goes through the product-family reader and then the
 * core-family reader.
 */
using Installer.Core.Services.Collectors.DeviceBundleCollector;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers.GfxCoreFamilyReader;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers.GfxProductFamilyReader;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Core.Utilities.Logging;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Installer.Services.ComponentsServices.ComponentsHelpers.IgccNextComponentHelpers.IgccNextInstallPossibilityChecker.Checkers
{
    public class IgccNextInstallDependingOnPlatformChecker : IIgccNextInstallDependingOnPlatformChecker
    {
        private readonly IDeviceBundleCollector _deviceBundleCollector;
        private readonly IGfxProductFamilyReader _gfxProductFamilyReader;
        private readonly IGfxCoreFamilyReader _gfxCoreFamilyReader;

        public IgccNextInstallDependingOnPlatformChecker(IDeviceBundleCollector deviceBundleCollector,
            IGfxProductFamilyReader gfxProductFamilyReader, IGfxCoreFamilyReader gfxCoreFamilyReader)
        {
            _deviceBundleCollector = deviceBundleCollector;
            _gfxCoreFamilyReader = gfxCoreFamilyReader;
            _gfxProductFamilyReader = gfxProductFamilyReader;
        }

        public async Task<bool> IsInstallationPossibleDependingOnPlatformAsync()
        {
            try
            {
                // Any stops at the first qualifying device, and an empty device list gives false.
                // An exception while awaiting or checking is logged and also gives false.
                return (await _deviceBundleCollector.DisplayAndOtherDevicesSupportedByInstaller).Any(IsDeviceSupportedByIgccNext);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while checking possibility of the IGCC Next installation depending on platform.");
            }

            return false;
        }

        private bool IsDeviceSupportedByIgccNext(Core.Models.DeviceDataBundle deviceDataBundle)
        {
            // A device counts as display hardware if either the installer's matching INF or the
            // INF the device currently uses is a DisplayInfFile. So a device can qualify through
            // its current driver alone.
            if(deviceDataBundle.MatchingInstallerInf is DisplayInfFile || deviceDataBundle.InfUsedByDevice is DisplayInfFile)
            {
                var gfxProductFamily = _gfxProductFamilyReader.GetProductFamily(deviceDataBundle);
                // An unknown product family ends the check here, before the nullable value is cast
                // to the enum for the core-family lookup.
                if(gfxProductFamily == null)
                {
                    return false;
                }
                var coreFamily = _gfxCoreFamilyReader.GetCoreFamily((Core.Models.Enums.GfxProductFamily)gfxProductFamily);
                // This relies on the declaration order of GfxCoreFamily: every family at or after
                // Gen9 passes. Reordering that enum changes which hardware qualifies.
                return coreFamily >= Core.Models.Enums.GfxCoreFamily.Gen9;
            }
            return false;
        }
    }
}
