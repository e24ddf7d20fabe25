using System.Collections.Generic;
using System.Threading.Tasks;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.Collectors.DriverCollector.InstallerDriverCollector.SubCollectors
{
    /// <summary>
    /// Returns null, not an empty list, when the directory is missing, so callers must check for
    /// null before iterating.
    /// </summary>
    public interface IInstallerDirectoryDriverCollector
    {
        /// <summary>
        ///     Collects InfFiles that are stored within driver folder within installation location
        /// </summary>
        /// <returns>List of inf files, null if inf file directory is not found</returns>
        public Task<ICollection<IInfFile>> GetInstallerDirectoryInfFilesAsync();
    }
}
