/*
 * Collects driver folders that already sit unpacked below the installer's location, so nothing is
 * copied or extracted. A folder qualifies when IsGraphicsDirectoryWithDriver finds the named DLL
 * directly inside it. GetDriversInAppFolderAsync searches with that predicate, and both counting
 * and preparation use its result. PrepareResourcesAsync fills the shared PreparedResources list
 * with the qualifying folders and starts temp-folder securing only if one lies under the system
 * temp path, as when the installer itself runs from there.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Helpers;
using Installer.Core.Services.Locators.InstallerLocator;
using Installer.Core.Services.Security.TemporaryDirectorySecurityService;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.ResourcesManagers.DriverResourcesManager.SubDriverResourcesManagers
{
    public class UnpackedDriversResourcesManager : ComponentsResourcesManagerBase<UnpackedDriversResourcesManager>, IUnpackedDriversResourcesManager
    {
        private readonly IInstallerLocator _installerLocator;
        private readonly ITempFolderSecurityService _tempFolderSecurityService;

        public UnpackedDriversResourcesManager(IInstallerLocator installerLocator, ITempFolderSecurityService tempFolderSecurityService)
        {
            _installerLocator = installerLocator ?? throw new ArgumentNullException(nameof(installerLocator));
            _tempFolderSecurityService = tempFolderSecurityService ?? throw new ArgumentNullException(nameof(tempFolderSecurityService));
        }

        public override async Task<int> GetResourcesAmountAsync()
        {
            var driversInAppFolder = await GetDriversInAppFolderAsync().ConfigureAwait(false);
            return driversInAppFolder.Count;
        }

        public override async Task<ICollection<FileSystemInfo>> PrepareResourcesAsync()
        {
            PreparedResources = new List<FileSystemInfo>();
            try
            {
                await PrepareResourcesForBeingUsedAsync().ConfigureAwait(false);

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
            var driversInDriversFolder = await GetDriversInAppFolderAsync().ConfigureAwait(false);

            // An empty search leaves PreparedResources empty, which lets DriverResourcesManager
            // move on to embedded archives.
            if (driversInDriversFolder != null && driversInDriversFolder.Count == 0)
            {
                return;
            }

            try
            {
                // Existence is checked again here, so folders removed since the search are
                // skipped.
                var driverDirectories = driversInDriversFolder.Where(Directory.Exists).Select(folder => new DirectoryInfo(folder));

                foreach (var directory in driverDirectories)
                {
                    // Folders are added in the order the search returned them.
                    PreparedResources.Add(directory);
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                throw;
            }
        }

        private static bool IsGraphicsDirectoryWithDriver(string directoryPath)
        {
            // Empty paths and missing folders are rejected before the file lookup, which would
            // otherwise throw for a missing folder.
            if (string.IsNullOrEmpty(directoryPath) || !Directory.Exists(directoryPath))
            {
                return false;
            }

            var directoryInfo = new DirectoryInfo(directoryPath);

            // GetFiles with a pattern searches only this folder, not its subfolders.
            return directoryInfo.GetFiles("igdmd32.dll").Any();
        }

        private async Task<ICollection<string>> GetDriversInAppFolderAsync()
        {
            var assemblyDirectory = _installerLocator.GetInstallerExeLocation();

            // The search runs on the thread pool, and its result is filtered again with the same
            // predicate before it is returned.
            var suitableDirectories = await Task.Run(() => DiskManagementHelpers
                    .SearchForDirectoriesThatSatisfyCondition(assemblyDirectory, IsGraphicsDirectoryWithDriver, 2).ToList())
                .ConfigureAwait(false);

            return suitableDirectories.Where(IsGraphicsDirectoryWithDriver).ToList();
        }
    }
}
