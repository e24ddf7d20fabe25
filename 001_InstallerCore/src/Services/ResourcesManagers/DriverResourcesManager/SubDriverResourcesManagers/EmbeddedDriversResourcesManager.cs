/*
 * Unpacks driver .zip archives found at the installer's location into temporary subdirectories and
 * hands back those directories. PrepareResourcesAsync resets the shared PreparedResources list.
 * PrepareResourcesForBeingUsedAsync then lists the archives and extracts them one at a time, each
 * extraction appending its directory. When any result lies under the system temp path, temp-folder
 * securing starts afterwards. GetResourcesAmountAsync runs the same archive listing without
 * extracting, so both agree on the count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.Locators.FileLocator;
using Installer.Core.Services.Locators.InstallerLocator;
using Installer.Core.Services.LoggingServices;
using Installer.Core.Services.ResourcesManagers.Helpers.TemporaryFolderManager;
using Installer.Core.Services.Security.TemporaryDirectorySecurityService;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.ResourcesManagers.DriverResourcesManager.SubDriverResourcesManagers
{
    public class EmbeddedDriversResourcesManager : ComponentsResourcesManagerBase<EmbeddedDriversResourcesManager>, IEmbeddedDriversResourcesManager
    {
        private readonly IInstallerLocator _installerLocator;
        private readonly ITempFolderSecurityService _tempFolderSecurityService;
        private readonly ITempFolderManager _tempFolderManager;
        private readonly IFileLocator _fileLocator;
        private readonly IInstallationDetailsLogger _installationDetailsLogger;

        public EmbeddedDriversResourcesManager(
            IInstallerLocator installerLocator, ITempFolderSecurityService tempFolderSecurityService,
            ITempFolderManager tempFolderManager, IFileLocator fileLocator, IInstallationDetailsLogger installationDetailsLogger)
        {
            _installerLocator = installerLocator ?? throw new ArgumentNullException(nameof(installerLocator));
            _tempFolderSecurityService = tempFolderSecurityService ?? throw new ArgumentNullException(nameof(tempFolderSecurityService));
            _tempFolderManager = tempFolderManager ?? throw new ArgumentNullException(nameof(tempFolderManager));
            _fileLocator = fileLocator ?? throw new ArgumentNullException(nameof(fileLocator));
            _installationDetailsLogger = installationDetailsLogger ?? throw new ArgumentNullException(nameof(installationDetailsLogger));
        }

        public override async Task<int> GetResourcesAmountAsync()
        {
            var directoryInfo = GetSourceDriversDirectory();
            // The listing runs on the thread pool so the file search does not block the caller.
            var driversArchiveFileNames = await Task.Run(() => _fileLocator.GetFiles(directoryInfo.FullName, "*.zip", 1))
                .ConfigureAwait(false);
            return driversArchiveFileNames.Count;
        }

        public override async Task<ICollection<FileSystemInfo>> PrepareResourcesAsync()
        {
            PreparedResources = new List<FileSystemInfo>();
            try
            {
                await PrepareResourcesForBeingUsedAsync().ConfigureAwait(false);
                
                // Whether securing starts depends on where the temp folder locator puts the
                // extraction root relative to the system temp path.
                var preparedResourcesAreInTempFolder = AnyPreparedResourceIsLocatedInTempFolder();

                if (preparedResourcesAreInTempFolder)
                {
                    _tempFolderSecurityService.StartFolderSecuring();
                }

                return PreparedResources;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                throw;
            }
        }

        protected override async Task PrepareResourcesForBeingUsedAsync()
        {
            try
            {
                var directoryInfo = GetSourceDriversDirectory();
                var driversArchiveFilePaths = await Task.Run(() => _fileLocator.GetFiles(directoryInfo.FullName, "*.zip", 1))
                    .ConfigureAwait(false);
                var driversArchiveFiles =
                    driversArchiveFilePaths.Select(n => new FileInfo(Path.Combine(directoryInfo.FullName, n))).ToList();

                // Extraction is sequential; an error in one archive aborts the rest, while
                // directories already extracted stay in PreparedResources.
                foreach (var file in driversArchiveFiles)
                {
                    await ExtractDriverZipToTempAsync(file).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Throws InvalidOperationException when the installer location is unknown, and both
        /// counting and preparation surface that exception.
        /// </summary>
        private DirectoryInfo GetSourceDriversDirectory()
        {
            var assemblyDirectory = _installerLocator.GetInstallerExeLocation();
            if (assemblyDirectory == null)
            {
                throw new InvalidOperationException("Installer executable location is NULL.");
            }

            return new DirectoryInfo(assemblyDirectory);
        }

        private async Task ExtractDriverZipToTempAsync(FileInfo driverArchive)
        {
            // The subdirectory is the file name up to its first dot, so "drv.win64.zip" goes to
            // "drv"; archives sharing that prefix extract into the same folder.
            var targetSubDirectoryName = driverArchive.Name.Split('.').First();

            try
            {
                // Progress is written to both the general log and the installation details log
                // before extraction starts.
                Logger.Message($"Extracting driver \"{driverArchive.FullName}\" to the temporary directory.");
                _installationDetailsLogger.Log(Lang.ExtractingDriverFilesToTemp, driverArchive.FullName);
                var extractedDirectoryInfo = await _tempFolderManager.ExtractFilesToTempSubDirectoryAsync(driverArchive, targetSubDirectoryName).ConfigureAwait(false);
                // The subdirectory itself is recorded, not any folder inside the archive.
                PreparedResources.Add(extractedDirectoryInfo);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                throw;
            }
        }
    }
}
