/*
 * Decides whether the IDSA component is shown by comparing the version in the installer file with
 * the installed app's version, each from its own collector. It applies the same rule as the
 * checker of the same name in the IdsaInstallPossibilityChecker namespace.
 */
using Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector.AppFileVersionCollector;
using Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector.InstalledAppVersionCollector;
using Installer.Core.Utilities.Logging;
using System;
using System.IO;

namespace Installer.Services.ComponentsServices.ComponentsHelpers.IdsaComponentHelpers.IdsaVisibilityChecker.Checkers
{
    public class DependingOnVersionChecker : IDependingOnVersionChecker
    {
        private readonly IExeAppFileVersionCollector _exeAppFileVersionCollector;
        private readonly IInstalledExeAppVersionCollector _installedExeAppVersionCollector;

        public DependingOnVersionChecker(IExeAppFileVersionCollector exeAppFileVersionCollector, IInstalledExeAppVersionCollector installedExeAppVersionCollector)
        {
            _exeAppFileVersionCollector = exeAppFileVersionCollector;
            _installedExeAppVersionCollector = installedExeAppVersionCollector;
        }

        /// <summary>
        /// Visible when the file exists and either nothing is installed but the installer version
        /// is readable, or the installer version is strictly newer than the installed one. A
        /// missing file, two null versions or any exception give false.
        /// </summary>
        public bool IsIdsaVisible(string installerPath)
        {
            try
            {
                // A null or empty path also fails File.Exists, so no collector is called and the
                // result is false.
                if (File.Exists(installerPath))
                {
                    var versionInstaller = _exeAppFileVersionCollector.GetVersion(installerPath);
                    var versionInstalledApp = _installedExeAppVersionCollector.GetVersion(installerPath);

                    // This branch covers a first install: nothing is installed, but the
                    // installer's version could be read.
                    if(versionInstalledApp == null && versionInstaller != null)
                    {
                        return true;
                    }

                    // Equal versions compare to 0, and a null installer version makes the lifted
                    // comparison false, so only a strictly newer file passes. For example, 3.0
                    // against an installed 2.5 is true, while 2.5 against 2.5 is false.
                    if (versionInstalledApp != null && versionInstaller?.CompareTo(versionInstalledApp) > 0)
                    {
                        return true;
                    } 
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while checking visibility of the IDSA component depending on version.");
            }
            return false;
        }
    }
}
