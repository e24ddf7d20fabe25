using System.Collections.Generic;
using System.Threading.Tasks;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.Collectors.DriverCollector.InstallerDriverCollector.SubCollectors
{
    /// <summary>
    /// Pairs with IInstallerDirectoryDriverCollector. Both are sources for
    /// IInstallerDriverCollector.InstallerInfFiles.
    /// </summary>
    public interface ITemporaryDirectoryDriverCollector
    {
        /// <summary>
        ///     Collects InfFiles that are stored within temporary directory
        /// </summary>
        /// <returns></returns>
        public Task<ICollection<IInfFile>> GetTemporaryDirectoryInfFilesAsync();
    }
}
