using System.Collections.Generic;
using Installer.Core.Models.InfFileApiModels.Sections.Models;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator.Validators {
    /// <summary>
    /// Returns null, not an empty collection, for an inf that does not support the running OS. A
    /// non-null result holds only OS-compatible sections.
    /// </summary>
    public interface IOperatingSystemInfValidator
    {
        /// <summary>
        ///     Collects models section that match operating system compatibility
        /// </summary>
        /// <param name="infFile">If infFile is qualified by OS compatibility to install, inf file is allowed to be returned as not null result</param>
        /// <returns>Null when provided infFile is not supporting the operating system</returns>
        public ICollection<ModelsSection> GetModelsSectionsSupportingOs(IInfFile infFile);
    }
}
