using System;
using System.IO;

namespace Installer.Core.Services.Locators.DriverStoreLocator
{
    /// <inheritdoc />
    public class DriverStoreLocator : IDriverStoreLocator
    {
        /// <inheritdoc />
        public virtual DirectoryInfo LocateDriverStoreDirectory()
        {
            // The path is built from the root of the system folder's drive, so the store is always
            // looked up on the system drive.
            var directory = new DirectoryInfo(GetDriverStorePath());
            ThrowExceptionWhenDirectoryDoesNotExist(directory);

            return directory;
        }

        private static string GetDriverStorePath()
            => Path.Combine(GetSystemHardDriverPath(), Constants.DriverStorePathWithoutSystemDirectory);

        private static string GetSystemHardDriverPath()
        {
            var systemDirectoryPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
            string? systemHardDriverName = Path.GetPathRoot(systemDirectoryPath);

            // Path.GetPathRoot returns null only for a null path, and reaching this point means
            // the system folder path could not be read.
            if (systemHardDriverName is null)
            {
                throw new InvalidOperationException($"An error occurred while getting the system disk name.");
            }

            return systemHardDriverName;
        }

        private static void ThrowExceptionWhenDirectoryDoesNotExist(DirectoryInfo directory)
        {
            if (!directory.Exists)
            {
                throw new InvalidOperationException($"No correct path to DriverStore. Path = \"{directory}\".");
            }
        }
    }
}
