using System.IO;

namespace Installer.Core.Extensions
{
    public static class FileOperationsExtensions
    {
        public enum CopyOption
        {
            Overwrite,
            ReplaceNewer,
            ReplaceExist
        }

        /// <summary>
        /// Copies the folder with all its content into target, as target\source.Name, and returns
        /// that folder.
        /// </summary>
        public static DirectoryInfo CopyDirectoryWithContentTo(this DirectoryInfo source, DirectoryInfo target, CopyOption option)
        {
            var copy = target.CreateSubdirectory(source.Name);
            foreach (var file in source.GetFiles())
            {
                file.CopyTo(new FileInfo(Path.Combine(copy.FullName, file.Name)), option);
            }

            foreach (var directory in source.GetDirectories())
            {
                directory.CopyDirectoryWithContentTo(copy, option);
            }

            return copy;
        }

        /// <summary>
        /// ReplaceNewer keeps a destination that is as new as the source; the other options replace
        /// it.
        /// </summary>
        public static void CopyTo(this FileInfo source, FileInfo destination, CopyOption option)
        {
            if (option == CopyOption.ReplaceNewer && destination.Exists && source.LastWriteTimeUtc <= destination.LastWriteTimeUtc)
            {
                return;
            }

            destination.Directory?.Create();
            source.CopyTo(destination.FullName, true);
        }
    }
}
