/*
 * Collects INF files from the directory the installer is located in. The private step asks the
 * installer locator for the root, lists *.inf files under it through the file locator, keeps only
 * paths accepted by the location checker and wraps them as FileInfo objects. The public step turns
 * those back into full path strings and hands them to the INF file factory for parsing. Both steps
 * log failures and return empty lists rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Services.Locators.FileLocator;
using Installer.Core.Services.Locators.InstallerLocator;
using Installer.Core.Services.Readers.InfFilesReader;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Core.Services.Security.PathSecureLocationChecker;
using Installer.Core.Utilities.Logging;
using SysIO = System.IO;

namespace Installer.Core.Services.Collectors.DriverCollector.InstallerDriverCollector.SubCollectors
{
    public class InstallerDirectoryDriverCollector : IInstallerDirectoryDriverCollector
    {
        /// <summary>
        /// Depth argument given to IFileLocator.GetFiles, deeper than the DriverStore and temporary
        /// searches, which pass 1 and 2.
        /// </summary>
        private const int InstallerDirectorySearchingFolderDepth = 4;

        private readonly IInfFileFactory _infFileFactory;
        private readonly IInstallerLocator _installerLocator;
        private readonly IFileLocator _fileLocator;
        private readonly IPathSecureLocationChecker _pathSecureLocationChecker;

        public InstallerDirectoryDriverCollector(IInfFileFactory infFileFactory, IInstallerLocator installerLocator,
            IFileLocator fileLocator, IPathSecureLocationChecker pathSecureLocationChecker)
        {
            // Unlike the collector's methods, the constructor lets a missing dependency throw to
            // its caller.
            _infFileFactory = infFileFactory ?? throw new ArgumentNullException(nameof(infFileFactory));
            _installerLocator = installerLocator ?? throw new ArgumentNullException(nameof(installerLocator));
            _fileLocator = fileLocator ?? throw new ArgumentNullException(nameof(fileLocator));
            _pathSecureLocationChecker = pathSecureLocationChecker ?? throw new ArgumentNullException(nameof(pathSecureLocationChecker));
        }

        public async Task<ICollection<IInfFile>> GetInstallerDirectoryInfFilesAsync()
        {
            try
            {
                var allInfs = (await GetInstallerDirectoryInfFilePathsAsync().ConfigureAwait(false))
                    .Select(f => f.FullName);

                // An empty path list still reaches the factory rather than short-circuiting here.
                return await _infFileFactory.CreateInfFilesFromPathsAsync(allInfs).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while collecting available INF files in Installer directory");
            }

            return new List<IInfFile>();
        }

        private async Task<ICollection<SysIO.FileInfo>> GetInstallerDirectoryInfFilePathsAsync()
        {
            try
            {
                var rootDirectory = _installerLocator.LocateInstallerDirectory();

                if (rootDirectory == null)
                {
                    // Thrown only to reach the catch below, which logs it and returns an empty
                    // list.
                    throw new InvalidOperationException("Directory of the installer is NULL.");
                }

                var allInfs =
                    await Task.Run(() => _fileLocator.GetFiles(rootDirectory.FullName, "*.inf",
                        InstallerDirectorySearchingFolderDepth)).ConfigureAwait(false);

                // The method group keeps each path for which IsSafeLocation returns true; rejected
                // paths are dropped without being logged individually.
                var filteredInfFiles = allInfs.Where(_pathSecureLocationChecker.IsSafeLocation)
                    .ToList();

                if (filteredInfFiles.Count == 0)
                {
                    // This warning is issued both when no INF files exist and when every found one
                    // was rejected by the location check.
                    Logger.Warning($"The specified directory does not have any INF files. " +
                                   $"Directory root = \"{rootDirectory.FullName}\".");

                    return new List<SysIO.FileInfo>();
                }

                return filteredInfFiles.Select(path => new SysIO.FileInfo(path)).ToList();
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while searching paths of the INF files in Installer directory.");
            }

            return new List<SysIO.FileInfo>();
        }
    }
}
