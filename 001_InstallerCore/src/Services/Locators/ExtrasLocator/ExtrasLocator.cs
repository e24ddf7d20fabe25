/*
 * Locates the extras subdirectory next to the installer executable and looks up files in it by
 * name. Both methods return null instead of throwing when the installer location, the directory or
 * the file is missing. LocateExtrasDirectory is virtual, and GetComponentPath calls it on each
 * lookup, so an override changes both.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Installer.Core.Services.Locators.InstallerLocator;

namespace Installer.Core.Services.Locators.ExtrasLocator
{
    /// <inheritdoc />
    public class ExtrasLocator : IExtrasLocator
    {
        private readonly IInstallerLocator _installerLocator;

        /// <summary>
        /// Constructor with IOC.
        /// </summary>
        /// <param name="installerLocator"></param>
        public ExtrasLocator(IInstallerLocator installerLocator)
        {
            _installerLocator = installerLocator ?? throw new ArgumentNullException(nameof(installerLocator));
        }

        /// <inheritdoc />
        public virtual DirectoryInfo? LocateExtrasDirectory()
        {
            string? installerLocation = _installerLocator.GetInstallerExeLocation();
            if (installerLocation is null)
            {
                // Without an installer location no extras path can be built, so the caller gets
                // null instead of an exception.
                return null;
            }

            string extrasDirectoryPath = GetExtrasDirectoryPath(installerLocation);
            if (!Directory.Exists(extrasDirectoryPath))
            {
                // A missing extras directory is reported as null, not as an exception, so callers
                // must check the result.
                return null;
            }

            return new DirectoryInfo(extrasDirectoryPath);
        }

        /// <inheritdoc />
        public string? GetComponentPath(string fileName)
        {
            DirectoryInfo? extrasDirectory = LocateExtrasDirectory();
            // Only files directly in the extras directory are listed, not those in its
            // subdirectories; a missing directory becomes an empty list, so the lookup below gives
            // null.
            List<FileInfo>? extras = extrasDirectory?.GetFiles().ToList() ?? new List<FileInfo>();

            // The file name must match whole, ignoring case, so "a.exe" does not match "data.exe".
            return extras.FirstOrDefault(i => i.Name.Equals(fileName, StringComparison.OrdinalIgnoreCase))?.FullName;
        }

        /// <summary>
        /// The extras folder is a fixed subdirectory, taken from Constants, of the installer's
        /// directory.
        /// </summary>
        private static string GetExtrasDirectoryPath(string installerDirectoryPath)
            => Path.Combine(installerDirectoryPath, Constants.InstallerExtrasResourcesSourceSubDirectory);
    }
}
