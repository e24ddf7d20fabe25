/*
 * Collects INF files from the directories into which driver resources were unzipped.
 * GetInfFilesDirectoriesAsync awaits the directory list from the driver resources manager, skips
 * null entries and picks the driver subfolder of each directory when present.
 * GetTemporaryDirectoryInfFilesAsync then lists *.inf files in each chosen directory and parses
 * them with the INF file factory, concatenating the results in directory order. Any failure along
 * the way is logged and yields an empty list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Services.Locators.FileLocator;
using Installer.Core.Services.Readers.InfFilesReader;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Core.Services.ResourcesManagers.DriverResourcesManager;
using Installer.Core.Utilities.Logging;
using SysIO = System.IO;

namespace Installer.Core.Services.Collectors.DriverCollector.InstallerDriverCollector.SubCollectors
{
    public class TemporaryDirectoryDriverCollector : ITemporaryDirectoryDriverCollector
    {
        private const int TempFolderDirectorySearchingFolderDepth = 2;
        
        private readonly IInfFileFactory _infFileFactory;
        private readonly IFileLocator _fileLocator;
        private readonly IDriverResourcesManager _driverResourcesManager;

        public TemporaryDirectoryDriverCollector(IInfFileFactory infFileFactory, IFileLocator fileLocator,
            IDriverResourcesManager driverResourcesManager)
        {
            _infFileFactory = infFileFactory ?? throw new ArgumentNullException(nameof(infFileFactory));
            _fileLocator = fileLocator ?? throw new ArgumentNullException(nameof(fileLocator));
            _driverResourcesManager = driverResourcesManager ?? throw new ArgumentNullException(nameof(driverResourcesManager));
        }

        public async Task<ICollection<IInfFile>> GetTemporaryDirectoryInfFilesAsync()
        {
            try
            {
                var directoriesPath = await GetInfFilesDirectoriesAsync().ConfigureAwait(false) ?? new List<string>();
                var infsInTempDir = new List<IInfFile>();

                // An exception in any directory abandons the whole loop, so files already parsed
                // from earlier directories are discarded with it.
                foreach (var dir in directoriesPath)
                {
                    var infsInDir = await Task
                        .Run(() => _fileLocator.GetFiles(dir, "*.inf",
                            TempFolderDirectorySearchingFolderDepth)).ConfigureAwait(false);
                    
                    var infFiles = await _infFileFactory.CreateInfFilesFromPathsAsync(infsInDir).ConfigureAwait(false);
                    infsInTempDir.AddRange(infFiles);
                }

                return infsInTempDir;
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while collecting available INF files in temporary directory.");
            }
            return new List<IInfFile>();
        }

        /// <summary>
        /// Returns directoryPath combined with Constants.DriverFolderSubPath when a top-level
        /// subdirectory matches that constant used as a search pattern, otherwise directoryPath
        /// itself; the combined path is built from the constant, not from the matched entry.
        /// </summary>
        private static async Task<string> GetDriverFilesDirectoryPathAsync(string directoryPath)
        {
            var directoryInfo = new SysIO.DirectoryInfo(directoryPath);
            var driverSubDirectories = await Task.Run(() => directoryInfo.GetDirectories(Constants.DriverFolderSubPath, SysIO.SearchOption.TopDirectoryOnly)).ConfigureAwait(false);
            return (driverSubDirectories.Any()) ? SysIO.Path.Combine(directoryPath, Constants.DriverFolderSubPath) : directoryPath;
        }

        /// <summary>
        /// Has no catch of its own, so a failure here, such as GetDirectories on a missing
        /// directory, propagates to GetTemporaryDirectoryInfFilesAsync and empties its result.
        /// </summary>
        private async Task<ICollection<string>> GetInfFilesDirectoriesAsync()
        {
            var driversDirectoriesPath = await _driverResourcesManager.DirectoriesWithUnzippedDriverFiles;
            var infFilesDirectories = new List<string>();

            foreach (var directory in driversDirectoriesPath)
            {
                // For strings default is null, so null entries are skipped but empty strings are
                // not. Example: entries a, null, b where only a holds the driver subfolder give a
                // combined with the constant, then b.
                if (directory == default)
                    continue;
                    
                var driverPath = await GetDriverFilesDirectoryPathAsync(directory).ConfigureAwait(false);
                infFilesDirectories.Add(driverPath);
            }
            return infFilesDirectories;
        }
    }
}
