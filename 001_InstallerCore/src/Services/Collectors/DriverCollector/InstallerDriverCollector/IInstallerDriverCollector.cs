using Installer.Core.Models;
using System.Collections.Generic;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.Collectors.DriverCollector.InstallerDriverCollector
{
    /// <summary>
    /// Merges infs from the installer's driver folder with those from the temporary directory. Each
    /// source has its own sub-collector.
    /// </summary>
    public interface IInstallerDriverCollector
    {
        /// <summary>
        ///     Collects InfFiles(Driver folder, Temporary Directory)
        ///     And aggregates them using proper rules
        /// </summary>
        public AsyncLazy<ICollection<IInfFile>> InstallerInfFiles { get; }
    }
}
