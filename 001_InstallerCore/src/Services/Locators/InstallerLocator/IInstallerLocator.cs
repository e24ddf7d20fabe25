using System.IO;

namespace Installer.Core.Services.Locators.InstallerLocator
{
    /// <summary>
    ///     Locates Driver Store directory - so that intel inf files can be located
    /// </summary>
    public interface IInstallerLocator
    {
        /// <summary>
        ///     Method locates driver store directory and validates that it contains valid inf files
        /// </summary>
        public DirectoryInfo LocateInstallerDirectory();
        
        /// <summary>
        ///     Retrieves and returns the installer executable full path of executing application
        /// </summary>
        public string GetInstallerExeLocation();
        
        /// <summary>
        ///     Retrieves and returns the installer executable full path of executing application (including file name, e.g. app.exe)
        /// </summary>
        public string GetInstallerExeLocationWithFileName();
    }
}
