/*
 * Finds the DriverStore directory by taking the root of the system folder path and appending a
 * fixed relative path from Constants. It throws InvalidOperationException when the root cannot be
 * found or the resulting directory does not exist, so a returned directory existed when it was
 * checked.
 */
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
            // The path is rebuilt on every call, so nothing is cached between lookups.
            var directory = new DirectoryInfo(GetDriverStorePath());
            ThrowExceptionWhenDirectoryDoesNotExist(directory);

            return directory;
        }

        private static string GetDriverStorePath()
            => Path.Combine(GetSystemDrivePath(), Constants.DriverStorePathWithoutSystemDirectory);

        private static string GetSystemDrivePath()
        {
            var systemDirectoryPath = Environment.GetFolderPath(Environment.SpecialFolder.System);
            // With a system folder of C:\Windows\System32 the root is "C:\", and the DriverStore
            // path is built from that drive.
            string? systemDriveName = Path.GetPathRoot(systemDirectoryPath);

            if (systemDriveName is null)
            {
                throw new InvalidOperationException($"An error occurred while getting the system disk name.");
            }

            return systemDriveName;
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
