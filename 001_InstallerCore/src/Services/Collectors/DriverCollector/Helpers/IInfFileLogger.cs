using System.Collections.Generic;
using System.Linq;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Core.Services.Collectors.DriverCollector.Helpers
{
    /// <summary>
    /// Logs file paths only, not parsed inf content, under the header the caller passes.
    /// </summary>
    public interface IInfFileLogger
    {
        /// <summary>
        ///     Prepares logs for inf file collection - logs filepaths of inf files from provided collection
        /// </summary>
        /// <param name="collectionHeader">Header to be logged indicating what collection has to be logged</param>
        /// <param name="infFiles">Collection of InfFiles to be logged</param>
        public void Log(string collectionHeader, ICollection<IInfFile> infFiles);
    }
}
