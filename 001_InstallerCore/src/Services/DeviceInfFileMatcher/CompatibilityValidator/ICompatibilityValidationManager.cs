using Installer.Core.Models.InfFileApiModels.Sections.Models;
using Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using System.Collections.Generic;

namespace Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator
{
    /// <summary>
    /// Three forms of one test. The first keeps infs of type T that support the device, the second
    /// picks the narrowest-architecture models entry, and the third answers yes or no for a single
    /// inf. The narrowest entry means one decorated for a specific architecture wins over a generic
    /// NT entry.
    /// </summary>
    public interface ICompatibilityValidationManager
    {
        /// <summary>
        /// Selects inf files of NT architecture that supports generic driver device
        /// </summary>
        /// <param name="device">Device that is being validated whether inf file supports it</param>
        /// <param name="searchableList">Collection of InfFiles that are being validated</param>
        /// <typeparam name="T">Generic type representing different inf file type architecture</typeparam>
        /// <returns>Collection of generic inf files that support provided device</returns>
        public ICollection<T> SelectInfsThatSupportDevice<T>(IDevice device, IEnumerable<IInfFile> searchableList)
            where T : IInfFile;
        
        /// <summary>
        ///     Collects models section with the most narrow architecture support
        /// </summary>
        /// <param name="device">Device that is being validated whether inf file supports it</param>
        /// <param name="infFile">Inf file that is being validated</param>
        /// <returns>Narrow models entry selected for download</returns>
        public ModelsEntry MatchingModelsEntryForDevice(IDevice device, IInfFile infFile);
        
        /// <summary>
        /// Checks whether inf file supports device
        /// </summary>
        /// <param name="device">Device to be checked if is matched by inf file</param>
        /// <param name="infFile">Inf file that possibly handles the driver for device</param>
        public bool IsDeviceSupportedByInf(IDevice device, IInfFile infFile);
    }
}
