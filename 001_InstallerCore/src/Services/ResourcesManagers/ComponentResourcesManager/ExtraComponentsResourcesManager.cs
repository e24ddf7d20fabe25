/*
 * Finds installer extras next to the installer, copies or unpacks each into a temporary
 * subdirectory, and reports the resulting paths. GetExtrasFilesAsync filters the located
 * directory's files in parallel. It keeps .exe and .msi files, and .zip archives that hold a
 * single executable entry. PrepareResourcesAsync rebuilds the shared PreparedResources list from
 * those files one after another, then starts temp-folder securing if any result sits under the
 * system temp path. GetEmbeddedComponentsAsync runs that preparation and returns the full paths,
 * so every call recopies each file.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Services.Locators.ExtrasLocator;
using Installer.Core.Services.ResourcesManagers.Helpers.TemporaryFolderManager;
using Installer.Core.Services.Security.TemporaryDirectorySecurityService;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.ResourcesManagers.ComponentResourcesManager
{
    public sealed class ExtraComponentsResourcesManager : ComponentsResourcesManagerBase<ExtraComponentsResourcesManager>, IExtraComponentsResourcesManager
    {
        private readonly IExtrasLocator _extrasLocator;
        private readonly ITempFolderManager _tempFolderManager;
        private readonly ITempFolderSecurityService _tempFolderSecurityService;
        
        public ExtraComponentsResourcesManager(IExtrasLocator extrasLocator, ITempFolderManager tempFolderManager,ITempFolderSecurityService tempFolderSecurityService)
        {
            _extrasLocator = extrasLocator ?? throw new ArgumentNullException(nameof(extrasLocator));
            _tempFolderManager = tempFolderManager ?? throw new ArgumentNullException(nameof(tempFolderManager));
            _tempFolderSecurityService = tempFolderSecurityService ?? throw new ArgumentNullException(nameof(tempFolderSecurityService));
        }

        /// <summary>
        /// Each call prepares again from scratch; failures are logged and rethrown unchanged.
        /// </summary>
        public async Task<ICollection<string>> GetEmbeddedComponentsAsync()
        {
            try
            {
                await PrepareResourcesAsync().ConfigureAwait(false);
                return GetExtrasComponents();
            }

            catch (Exception ex)
            {
                Logger.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Counts supported files without copying anything, though each .zip is still opened to
        /// check its entries.
        /// </summary>
        public override async Task<int> GetResourcesAmountAsync()
        {
            var extrasFiles = await GetExtrasFilesAsync().ConfigureAwait(false);
            return extrasFiles.Count;
        }

        public override async Task<ICollection<FileSystemInfo>> PrepareResourcesAsync()
        {
            // The field is replaced before copying, so a repeated call does not keep files from an
            // earlier run, and a list returned by an earlier call is not changed by this one.
            PreparedResources = new List<FileSystemInfo>();
            try
            {
                await PrepareResourcesForBeingUsedAsync().ConfigureAwait(false);

                // Checked after all copies finish, so securing starts once, and only when a copy
                // actually landed under the temp path.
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
            var extrasFiles = await GetExtrasFilesAsync().ConfigureAwait(false);
            try
            {
                // Files are copied in sequence, each appending to PreparedResources; the first
                // failure stops the loop and leaves earlier copies in the list.
                foreach (var filePath in extrasFiles)
                {
                    await CopyExtrasFileToTempAsync(filePath).ConfigureAwait(false);
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                throw;
            }
        }

        /// <summary>
        /// Accepts .exe and .msi files by extension alone; a .zip is accepted only when
        /// GetNameOfExeFileInZipArchive finds an executable entry.
        /// </summary>
        private static bool IsSupportedExtrasFile(FileInfo extrasFile)
        {
            // The comparison ignores case, so ".EXE" matches, as in the archive check below.
            if (extrasFile.Extension.Equals(Constants.ExeExtension, StringComparison.OrdinalIgnoreCase) ||
                extrasFile.Extension.Equals(Constants.MsiExtension, StringComparison.OrdinalIgnoreCase))
            {
                return true;
            }

            return extrasFile.Extension.Equals(Constants.ZipExtension, StringComparison.OrdinalIgnoreCase) &&
                   IsSupportedZipFile(extrasFile);
        }

        private static bool IsSupportedZipFile(FileInfo archive)
        {
            return !string.IsNullOrEmpty(GetNameOfExeFileInZipArchive(archive));
        }

        /// <summary>
        /// Returns the archive path of the executable entry. It returns string.Empty for a non-zip
        /// file or an archive with more than one entry, and null when the archive has no entries or
        /// its single entry is not an executable.
        /// </summary>
        private static string GetNameOfExeFileInZipArchive(FileInfo archive)
        {
            if (!archive.Extension.Equals(Constants.ZipExtension, StringComparison.OrdinalIgnoreCase))
            {
                return string.Empty;
            }

            using (var zip = ZipFile.Open(archive.FullName, ZipArchiveMode.Read))
            {
                if (zip.Entries.Count > 1)
                {
                    return string.Empty;
                }

                // The entry name is split on dots and its last part is compared with the extension
                // minus its leading dot: "tools/setup.EXE" gives "EXE", which matches, and the
                // returned name keeps the "tools/" folder part.
                return zip.Entries.FirstOrDefault(entry =>
                    entry.FullName.Split('.').Last().Equals(Constants.ExeExtension.TrimStart('.'), StringComparison.OrdinalIgnoreCase))?.FullName;
            }
        }

        private async Task<ICollection<string>> GetExtrasFilesAsync()
        {
            var extrasLocation = _extrasLocator.LocateExtrasDirectory();
            // A missing extras directory yields an empty list, so counting gives zero and
            // preparation copies nothing.
            if (extrasLocation == null || !extrasLocation.Exists)
            {
                return new List<string>();
            }

            var extrasFiles = extrasLocation.GetFiles();
            // Checks run concurrently, so results go into a thread-safe bag, and the returned
            // order does not follow the directory listing.
            var extrasResourcesBag = new ConcurrentBag<string>();
            await Task.WhenAll(extrasFiles.Select(async file =>
            {
                var isSupported = await Task.Run(() => IsSupportedExtrasFile(file)).ConfigureAwait(false);
                if (!isSupported)
                {
                    return;
                }

                extrasResourcesBag.Add(file.FullName);
            })).ConfigureAwait(false);

            return extrasResourcesBag.ToList();
        }

        /// <summary>
        /// Plain installers are copied as they are. An archive is unpacked whole into the same
        /// extras subdirectory, and the path of its executable inside the unpacked tree is
        /// returned.
        /// </summary>
        private async Task<FileInfo> GetExtrasFileInTempAsync(FileInfo sourceFileInfo)
        {
            if (sourceFileInfo.Extension.Equals(Constants.ExeExtension, StringComparison.OrdinalIgnoreCase) ||
                sourceFileInfo.Extension.Equals(Constants.MsiExtension, StringComparison.OrdinalIgnoreCase))
            {
                return _tempFolderManager.CopyFileToTempSubDirectory(sourceFileInfo,
                    Constants.InstallerExtrasResourcesTargetTempSubDirectory);
            }

            if (!sourceFileInfo.Extension.Equals(Constants.ZipExtension, StringComparison.OrdinalIgnoreCase))
            {
                throw new NotSupportedException("Unsupported extras file extension");
            }

            var tempFolderInfo = await _tempFolderManager.ExtractFilesToTempSubDirectoryAsync(sourceFileInfo, Constants.InstallerExtrasResourcesTargetTempSubDirectory).ConfigureAwait(false);
            var zipExecutableFileName = GetNameOfExeFileInZipArchive(sourceFileInfo);

            // A null name means the archive has no executable entry; by this point the archive has
            // already been extracted.
            if (zipExecutableFileName == null)
            {
                throw new NotSupportedException("Unsupported extras file extension");
            }

            return new FileInfo(Path.Combine(tempFolderInfo.FullName, zipExecutableFileName));
        }

        private async Task CopyExtrasFileToTempAsync(string filePath)
        {
            var fileInfo = new FileInfo(filePath);
            var extrasFileInTempFolder = await GetExtrasFileInTempAsync(fileInfo).ConfigureAwait(false);
            PreparedResources.Add(extrasFileInTempFolder);
        }

        /// <summary>
        /// Only FileInfo entries are listed, and the ToList snapshot keeps the loop apart from
        /// later changes to PreparedResources.
        /// </summary>
        private List<string> GetExtrasComponents()
        {
            var extrasComponents = new List<string>();

            foreach (var extrasFileInfo in PreparedResources.OfType<FileInfo>().ToList())
            {
                try
                {
                    extrasComponents.Add(extrasFileInfo.FullName);
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                }
            }

            return extrasComponents;
        }
    }
}
