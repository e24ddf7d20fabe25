/*
 * Manages a temporary working folder whose root comes from the temporary directory locator. It
 * places copied files, copied directories and unpacked archives into named subdirectories under
 * that root. Constructing an instance deletes the whole root, so anything left by an earlier run
 * or an earlier instance is gone. Each placing method first calls PrepareSubDirectory, which
 * creates the root and the subdirectory when they are missing, and existing files in the target
 * are overwritten. Errors are logged and rethrown, except during deletion, where they are only
 * logged.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using Installer.Core.Extensions;
using Installer.Core.Services.Locators.TemporaryDirectoryLocator;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.ResourcesManagers.Helpers.TemporaryFolderManager
{
    public sealed class TempFolderManager : ITempFolderManager
    {
        private readonly ITemporaryDirectoryLocator _temporaryDirectoryLocator;

        public TempFolderManager(ITemporaryDirectoryLocator temporaryDirectoryLocator)
        {
            _temporaryDirectoryLocator = temporaryDirectoryLocator ?? throw new ArgumentNullException(nameof(temporaryDirectoryLocator));

            // Cleanup failures are swallowed inside DeleteTempFolder, so construction does not
            // fail when the folder cannot be removed.
            DeleteTempFolder();
        }

        public FileInfo CopyFileToTempSubDirectory(FileInfo sourceFile, string targetSubDirectoryName)
        {
            if (sourceFile == null)
            {
                throw new ArgumentNullException(nameof(sourceFile));
            }

            try
            {
                PrepareSubDirectory(targetSubDirectoryName);
                var tempFileFullPath = Path.Combine(GetTempSubDirectory(targetSubDirectoryName).FullName, sourceFile.Name);
                // Overwrite is on, so a same-named file copied earlier into this subdirectory is
                // replaced instead of causing an error.
                return sourceFile.CopyTo(tempFileFullPath, true);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                throw;
            }
        }

        public async Task<DirectoryInfo> CopyDirectoryToTempSubDirectoryAsync(DirectoryInfo sourceDirectory, string targetSubDirectoryName)
        {
            try
            {
                ThrowExceptionIfDirectoryIsNull(sourceDirectory);
                PrepareSubDirectory(targetSubDirectoryName);

                var tempSubDirectory = GetTempSubDirectory(targetSubDirectoryName);
                await Task.Run(() => sourceDirectory.CopyDirectoryWithContentTo(tempSubDirectory, FileOperationsExtensions.CopyOption.Overwrite))
                    .ConfigureAwait(false);
                // The returned path is built from the source folder's name under the subdirectory
                // and is not checked for existence.
                return new DirectoryInfo(Path.Combine(tempSubDirectory.FullName, sourceDirectory.Name));
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                throw;
            }
        }

        public async Task<DirectoryInfo> ExtractFilesToTempSubDirectoryAsync(FileInfo zipFile, string targetSubDirectoryName)
        {
            try
            {
                ThrowExceptionIfFileIsNullOrDoesNotExist(zipFile);
                PrepareSubDirectory(targetSubDirectoryName);

                var tempSubDirectory = GetTempSubDirectory(targetSubDirectoryName);
                // The overwrite flag lets repeated or overlapping extractions into one
                // subdirectory replace files instead of failing.
                await Task.Run(() => ZipFile.ExtractToDirectory(zipFile.FullName, tempSubDirectory.FullName, true))
                    .ConfigureAwait(false);
                // The subdirectory itself is returned, so callers resolve archive entry paths
                // against it.
                return tempSubDirectory;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                throw;
            }
        }

        public void DeleteTempFolder()
        {
            try
            {
                // The root is located again on each call rather than stored.
                var tempFolder = _temporaryDirectoryLocator.LocateTempDirectory();
                if (!tempFolder.Exists)
                {
                    return;
                }

                // The inner catch logs a failed recursive delete and the outer one logs a failure
                // to locate the folder; neither rethrows.
                try
                {
                    Directory.Delete(tempFolder.FullName, true);
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex);
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }

        private static void ThrowExceptionIfFileIsNullOrDoesNotExist(FileInfo file)
        {
            if (file == null)
            {
                throw new ArgumentNullException(nameof(file));
            }

            if (!file.Exists)
            {
                throw new ArgumentException("The given .zip file doesn't exist");
            }
        }
        private static void ThrowExceptionIfDirectoryIsNull(DirectoryInfo directory)
        {
            if (directory == null)
            {
                throw new ArgumentNullException(nameof(directory));
            }
        }

        private void PrepareSubDirectory(string subDirectoryName)
        {
            if (string.IsNullOrWhiteSpace(subDirectoryName))
            {
                // Blank names are refused because combining an empty name would place content
                // directly in the root.
                throw new ArgumentException("None sub-directory name");
            }

            var tempFolder = _temporaryDirectoryLocator.LocateTempDirectory();
            if (!tempFolder.Exists)
            {
                tempFolder.Create();
            }
            var tempSubDirectory = GetTempSubDirectory(subDirectoryName);
            if (!tempSubDirectory.Exists)
            {
                tempSubDirectory.Create();
            }
        }

        private DirectoryInfo GetTempSubDirectory(string subDirectoryName)
        {
            return new DirectoryInfo(Path.Combine(_temporaryDirectoryLocator.LocateTempDirectory().FullName, subDirectoryName));
        }
    }
}
