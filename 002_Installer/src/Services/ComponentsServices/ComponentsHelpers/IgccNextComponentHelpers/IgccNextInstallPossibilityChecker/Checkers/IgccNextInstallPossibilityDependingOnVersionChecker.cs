/*
 * Decides from versions whether the IGCC Next MSI should be installed. It reads the version from
 * the MSI file and the version of the installed product found through the same installer path.
 * Installation is allowed for a first install or a strictly newer package.
 */
using Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector.AppFileVersionCollector;
using Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector.InstalledAppVersionCollector;
using Installer.Core.Utilities.Logging;
using System;
using System.IO;

namespace Installer.Services.ComponentsServices.ComponentsHelpers.IgccNextComponentHelpers.IgccNextInstallPossibilityChecker.Checkers
{
    public class IgccNextInstallPossibilityDependingOnVersionChecker : IIgccNextInstallPossibilityDependingOnVersionChecker
    {
        private readonly IMsiAppFileVersionCollector _msiAppFileVersionCollector;
        private readonly IInstalledMsiAppVersionCollector _installedMsiAppVersionCollector;

        public IgccNextInstallPossibilityDependingOnVersionChecker(IMsiAppFileVersionCollector msiAppFileVersionCollector,
            IInstalledMsiAppVersionCollector installedMsiAppVersionCollector)
        {
            _msiAppFileVersionCollector = msiAppFileVersionCollector;
            _installedMsiAppVersionCollector = installedMsiAppVersionCollector;
        }

        public bool IsIgccNextInstallationPossibleDependingOnVersion(string installerPath)
        {
            try
            {
                // A null, empty or missing path fails here and reaches return false without
                // querying either collector.
                if (File.Exists(installerPath))
                {
                    var versionInstaller = _msiAppFileVersionCollector.GetVersion(installerPath);
                    var versionInstalledApp = _installedMsiAppVersionCollector.GetVersionUsingInstallerPath(installerPath);

                    if (versionInstalledApp == null && versionInstaller != null)
                    {
                        return true;
                    }


                    // A null installer version makes the lifted comparison false, and equal
                    // versions give 0, so same-version reinstalls and downgrades are refused. For
                    // example, package 1.5 over installed 1.4 returns true, while 1.4 over 1.5
                    // returns false.
                    if (versionInstalledApp != null && versionInstaller?.CompareTo(versionInstalledApp) > 0)
                    {
                        return true;
                    }
                }

                return false;

            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while checking if IGCC Next installation is possible.");
            }

            return false;
        }
    }
}
