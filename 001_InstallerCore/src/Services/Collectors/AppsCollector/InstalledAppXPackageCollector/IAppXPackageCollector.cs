using System.Collections.Generic;
using Installer.Core.Models;

namespace Installer.Core.Services.Collectors.AppsCollector.InstalledAppXPackageCollector
{
    /// <summary>
    /// PackageExist and PrepareAppXToLaunch take a package name. LaunchAppX takes none, so the
    /// packages it launches come from the implementation's own state.
    /// </summary>
    public interface IAppXPackageCollector
    {
        /// <summary>
        ///     Collects appx packages that can be located within operating system using powershell command
        /// </summary>
        ICollection<AppXPackageInfo> InstalledAppXPackages { get; }

        /// <summary>
        ///     Decides whether appx package of provided name exists within the operating system
        /// </summary>
        bool PackageExist(string packageName);

        /// <summary>
        ///     Launches provided packages using powershell command to install it
        /// </summary>
        void LaunchAppX();
    
        /// <summary>
        /// Makes package appx ready for launch by removing unwanted choose-application promt
        /// </summary>
        void PrepareAppXToLaunch(string packageName);
    }
}
