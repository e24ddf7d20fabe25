/*
 * Shows the component only when it would be a fresh install: the package at the given path has a
 * readable version and no installed version is found. It uses the same collectors and rule as
 * IdcaInstallDependingOnVersionDefiner. A component visible on version grounds therefore also
 * passes the install-side version check, unless the collectors return different results between
 * calls.
 */
using System;
using Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector.AppFileVersionCollector;
using Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector.InstalledAppVersionCollector;
using Installer.Core.Utilities.Logging;

namespace Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers.IdcaVisibilityChecker.Checkers
{
    public class DependingOnVersionChecker : IDependingOnVersionChecker
    {
        private readonly IMsiAppFileVersionCollector _msiAppFileVersionCollector;
        private readonly IInstalledMsiAppVersionCollector _installedMsiAppVersionCollector;

        public DependingOnVersionChecker(IMsiAppFileVersionCollector msiAppFileVersionCollector,
                                         IInstalledMsiAppVersionCollector installedMsiAppVersionCollector)
        {
            _msiAppFileVersionCollector = msiAppFileVersionCollector ?? throw new ArgumentNullException(nameof(msiAppFileVersionCollector));
            _installedMsiAppVersionCollector = installedMsiAppVersionCollector ?? throw new ArgumentNullException(nameof(installedMsiAppVersionCollector));
        }

        public bool IsComponentVisible(string installerPath)
        {
            try
            {
                var idcaFileVersion = IdcaFileVersion(installerPath);

                if (IsFreshInstall(IdcaInstalledVersion(installerPath), idcaFileVersion))
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                // Any collector failure is logged and hides the component.
                Logger.Exception(e, "Something went wrong while checking if IDCA component should be visible depending on version.");
            }

            return false;
        }

        /// <summary>
        /// With installed 3.1 and file 3.2 the result is false, so an already installed product
        /// stays hidden even when the package is newer. With installed null and file 3.2 the result
        /// is true.
        /// </summary>
        private static bool IsFreshInstall(Version installedVersion, Version fileVersion)
        {
            return installedVersion == null && fileVersion != null;
        }

        private Version IdcaFileVersion(string installerPath)
        {
            return _msiAppFileVersionCollector.GetVersion(installerPath);
        }

        private Version IdcaInstalledVersion(string installerPath)
        {
            return _installedMsiAppVersionCollector.GetVersionUsingInstallerPath(installerPath);
        }
    }
}
