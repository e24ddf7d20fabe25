/*
 * Permits installation only as a fresh install: the package at the given path must have a readable
 * version, and no installed version may be found for it. The file version is read first, then the
 * installed version, and both feed IsFreshInstall. A failure from either collector is logged and
 * counts as not possible.
 */
using System;
using Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector.AppFileVersionCollector;
using Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector.InstalledAppVersionCollector;
using Installer.Core.Utilities.Logging;

namespace Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers.IdcaInstallPossibilityChecker.Checkers
{
    public class IdcaInstallDependingOnVersionDefiner : IIdcaInstallDependingOnVersionDefiner
    {
        private readonly IMsiAppFileVersionCollector _msiAppFileVersionCollector;
        private readonly IInstalledMsiAppVersionCollector _installedMsiAppVersionCollector;

        public IdcaInstallDependingOnVersionDefiner(IMsiAppFileVersionCollector msiAppFileVersionCollector,
                                                    IInstalledMsiAppVersionCollector installedMsiAppVersionCollector)
        {
            _msiAppFileVersionCollector = msiAppFileVersionCollector ?? throw new ArgumentNullException(nameof(msiAppFileVersionCollector));
            _installedMsiAppVersionCollector = installedMsiAppVersionCollector ?? throw new ArgumentNullException(nameof(installedMsiAppVersionCollector));
        }

        public bool IsPossible(string installerPath)
        {
            try
            {
                // The file version is read before the installed one, so if the file collector
                // throws, the installed lookup is never made.
                var idcaFileVersion = IdcaFileVersion(installerPath);

                if (IsFreshInstall(IdcaInstalledVersion(installerPath), idcaFileVersion))
                {
                    return true;
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while checking if IDCA installation is possible depending on versions.");
            }

            return false;
        }

        /// <summary>
        /// With installed null and file 2.0 the result is true. With installed 1.0 and file 2.0 it
        /// is false, so upgrades do not pass. With installed null and file null it is false, which
        /// covers a package whose version could not be read.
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
