using Installer.Core.Models.InfFileApiModels.Sections.Models;
using Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;

namespace Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator.Validators
{
    /// <summary>
    /// Checks one models section at a time against the device. Operating system compatibility is
    /// judged by a separate validator.
    /// </summary>
    public interface IIdentifierInfValidator
    {
        /// <summary>
        ///     Estimates Models Entry within any Models Section on whether there is a matching one which is ready to be downloaded
        /// </summary>
        /// <param name="device">Device that is being validated whether inf file supports it</param>
        /// <param name="modelsSection">Models Section that is being viewed whether there is a matching entry to return</param>
        public ModelsEntry EstimateModelsEntryForDevice(IDevice device, ModelsSection modelsSection);
    }
}
