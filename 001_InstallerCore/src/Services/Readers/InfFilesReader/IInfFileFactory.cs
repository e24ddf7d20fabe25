/*
 * Creates IInfFile objects asynchronously from a single path, from an InfFileInfoSet, or from a
 * batch of paths.
 */
using System.Threading.Tasks;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using System.Collections.Generic;

namespace Installer.Core.Services.Readers.InfFilesReader
{
    public interface IInfFileFactory
    {
        Task<IInfFile> CreateInfFileAsync(string infFilePath);

        Task<IInfFile> CreateInfFileAsync(InfFileInfoSet infFileInfo);

        /// <summary>
        /// The batch form takes any IEnumerable of paths and returns an ICollection.
        /// </summary>
        Task<ICollection<IInfFile>> CreateInfFilesFromPathsAsync(
            IEnumerable<string> infFilePaths);
    }
}
