/*
 * Produces the bulleted line naming IGCC Classic in the update stage's component list, or an empty
 * string. It gathers the DisplayInfFile matches of the supported display and audio device bundles
 * and asks whether an IGCC Next entry exists. The Classic line is added only when at least one
 * gathered file is not legacy and Next is absent, so it cannot appear alongside a Next line based
 * on the same existence answer. Exceptions are logged and give the empty string.
 */
using Installer.Core.Models;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.Collectors.DeviceBundleCollector;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Core.Utilities.Logging;
using Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.ComponentsDescriptionCreator.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.ComponentsDescriptionCreator.Creators
{
    public class IgccClassicEntryCreator : IComponentEntryCreator
    {
        private readonly IDeviceBundleCollector _deviceBundleCollector;
        private readonly IIgccNextEntryExistenceDefiner _igccNextEntryExistenceDefiner;

        public IgccClassicEntryCreator(
            IDeviceBundleCollector deviceBundleCollector,
            IIgccNextEntryExistenceDefiner igccNextEntryExistenceDefiner
        )
        {
            _deviceBundleCollector = deviceBundleCollector;
            _igccNextEntryExistenceDefiner = igccNextEntryExistenceDefiner;
        }

        public async Task<string> GetComponentEntryAsync()
        {
            string finalEntry = string.Empty;
            
            try
            {
                var displayInfFiles = await GetMatchingDisplayInfFilesAsync().ConfigureAwait(false);
                // Awaited even when no display INF files were found, since the existence check
                // runs before the condition is evaluated.
                var igccNextExist = await _igccNextEntryExistenceDefiner.ExistAsync().ConfigureAwait(false);
                
                // Example: one legacy and one non-legacy display INF with no Next entry gives the
                // Classic line. Only legacy files, or an existing Next entry, gives an empty
                // string.
                if (displayInfFiles.Any(inf => !inf.IsLegacyInfFile()) && !igccNextExist)
                {
                    finalEntry = $"- {Lang.InventedName_GraphicsCommandCenterClassicLabel}";
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while getting component entry of the IGCC Classic.");
            }

            return finalEntry;
        }
        
        private async Task<ICollection<DisplayInfFile>> GetMatchingDisplayInfFilesAsync()
        {
            List<DisplayInfFile> displayInfFiles = new();

            // Bundles whose matching INF is not a DisplayInfFile, including a null one, are
            // skipped by the type pattern.
            foreach (DeviceDataBundle displayAndAudioDeviceDataBundle in await _deviceBundleCollector.DisplayAndAudioDevicesSupportedByInstaller)
            {
                if (displayAndAudioDeviceDataBundle.MatchingInstallerInf is DisplayInfFile displayInfFile)
                {
                    displayInfFiles.Add(displayInfFile);
                }
            }

            return displayInfFiles;
        }
    }
}
