/*
 * Stages content under named subdirectories of one temp folder by copying a file, copying a
 * directory or extracting a zip; DeleteTempFolder takes no arguments.
 */
using System.IO;
using System.Threading.Tasks;

namespace Installer.Core.Services.ResourcesManagers.Helpers.TemporaryFolderManager
{
    public interface ITempFolderManager
    {
        FileInfo CopyFileToTempSubDirectory(FileInfo sourceFile, string targetSubDirectoryName);

        Task<DirectoryInfo> CopyDirectoryToTempSubDirectoryAsync(DirectoryInfo sourceDirectory, string targetSubDirectoryName);

        Task<DirectoryInfo> ExtractFilesToTempSubDirectoryAsync(FileInfo zipFile, string targetSubDirectoryName);

        void DeleteTempFolder();
    }
}
