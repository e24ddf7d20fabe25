using System;
using System.IO;

namespace Installer.Core.Services.Locators.InstallerLocator
{
    /// <summary>
    /// Each method gives null when the path of the running executable cannot be read.
    /// </summary>
    public class InstallerLocator : IInstallerLocator
    {
        public DirectoryInfo LocateInstallerDirectory()
        {
            var installerDirectory = GetInstallerExeLocation();
            return installerDirectory == null ? null : new DirectoryInfo(installerDirectory);
        }

        public string GetInstallerExeLocation() => Path.GetDirectoryName(GetInstallerExeLocationWithFileName());

        public string GetInstallerExeLocationWithFileName() => Environment.ProcessPath;
    }
}
