using System;
using System.IO;

namespace Installer.Core.Services.Security.PathSecureLocationChecker
{
    /// <summary>
    /// A path inside the Windows folder (System32, the driver store and the rest) is not safe;
    /// relative paths are judged from the current directory.
    /// </summary>
    public class PathSecureLocationChecker : IPathSecureLocationChecker
    {
        public bool IsSafeLocation(string path)
        {
            var windowsDirectory = Environment.GetFolderPath(Environment.SpecialFolder.Windows);
            var fullPath = Path.GetFullPath(path);

            // GetFolderPath gives an empty string when the system has no such folder, and then
            // there is nothing to keep out of.
            return string.IsNullOrEmpty(windowsDirectory)
                   || !WithSeparator(fullPath).StartsWith(WithSeparator(windowsDirectory), StringComparison.OrdinalIgnoreCase);
        }

        private static string WithSeparator(string path) => Path.TrimEndingDirectorySeparator(path) + Path.DirectorySeparatorChar;
    }
}
