using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models.InfFileApiModels.Sections.Models;
using Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;

namespace Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator.Validators
{
    public class IdentifierInfValidator : IIdentifierInfValidator
    {
        /// <summary>
        /// An entry whose hardware ID is one of the device's hardware IDs wins; otherwise the
        /// first entry any of whose IDs is one of the device's hardware or compatible IDs.
        /// </summary>
        public ModelsEntry EstimateModelsEntryForDevice(IDevice device, ModelsSection modelsSection)
        {
            var deviceIds = device.HardwareIds.Concat(GetCompatibleIds(device)).ToList();

            return modelsSection.ModelsEntries.FirstOrDefault(e => e.HardwareId != null && device.HardwareIds.Contains(e.HardwareId))
                   ?? modelsSection.ModelsEntries.FirstOrDefault(e => e.CompatibleIds.Append(e.HardwareId).Any(deviceIds.Contains));
        }

        private static IEnumerable<IIdentifier> GetCompatibleIds(IDevice device) => device switch
        {
            DisplayDevice displayDevice => displayDevice.CompatibleIds,
            MediaDevice mediaDevice => mediaDevice.CompatibleIds,
            _ => Enumerable.Empty<IIdentifier>()
        };
    }
}
