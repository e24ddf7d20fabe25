using System;
using System.IO;

namespace Installer.Core.Services.Locators.InstallerLocator
{
    /// <summary>
    /// The installer's folder is the application's base folder, where its executable lies.
    /// </summary>
    public class InstallerLocator : IInstallerLocator
    {
        public DirectoryInfo LocateInstallerDirectory()
        {
            var installerDirectory = GetInstallerExeLocation();
            return installerDirectory == null ? null : new DirectoryInfo(installerDirectory);
        }

        public string GetInstallerExeLocation() => Path.TrimEndingDirectorySeparator(AppContext.BaseDirectory);

        public string GetInstallerExeLocationWithFileName() => Environment.ProcessPath;
    }
}
