/*
 * Finds the version of an installed MSI product in two hops: from an upgrade code to the installed
 * product code, then to that product's recorded info. One entry point reads the upgrade code from
 * an MSI package file through MsiApi, and the other takes the upgrade code directly. Both then
 * share the same chain through the product-code finder, the installed-app info collector and the
 * version parser. A step that finds nothing returns null, and exceptions are logged and turned
 * into null, so callers get a Version or null.
 */
using System;
using Installer.Core.Models;
using Installer.Core.Utilities.Logging;
using Installer.Core.WindowsApi.MsiApi;

namespace Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector.InstalledAppVersionCollector
{
    public class InstalledMsiAppVersionCollector : IInstalledMsiAppVersionCollector
    {
        private readonly IInstalledAppInfoCollector _installedAppInfoCollector;
        private readonly IProductCodeFinder _productCodeFinder;
        private readonly IVersionParser _versionParser;


        public InstalledMsiAppVersionCollector(IInstalledAppInfoCollector installedAppInfoCollector, IProductCodeFinder productCodeFinder, IVersionParser versionParser)
        {
            _installedAppInfoCollector = installedAppInfoCollector ?? throw new ArgumentNullException(nameof(installedAppInfoCollector));
            _versionParser = versionParser ?? throw new ArgumentNullException(nameof(versionParser));
            _productCodeFinder = productCodeFinder ?? throw new ArgumentNullException(nameof(productCodeFinder));
        }

        public Version GetVersionUsingInstallerPath(string msiFilePath)
        {
            try
            {
                // When MsiApi yields no upgrade code, the method returns null quietly, without
                // logging.
                var upgradeCode = MsiApi.GetUpgradeCode(msiFilePath);

                if (upgradeCode == null)
                {
                    return null;
                }

                // Null means the upgrade code has no registered product on this machine or the
                // lookup failed. ProductCodeFinder logs its own exceptions before returning null.
                var productCode = _productCodeFinder.Find(upgradeCode);
                if (productCode == null)
                {
                    return null;
                }

                // appInfo may be null. The null-conditional then passes null to ParseVersion,
                // which returns null.
                var appInfo = _installedAppInfoCollector.CollectInfoAboutApp(productCode.Value);
                return _versionParser.ParseVersion(appInfo?.Version);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, $"Something went wrong while getting installed version of the MSI package. File name = \"{msiFilePath ?? "NULL"}\".");
            }

            return null;
        }

        public Version GetVersionUsingUpgradeCode(string upgradeCode)
        {
            try
            {
                // The throw is inside the try, so a null upgrade code is logged by the catch and
                // becomes a null result instead of reaching the caller.
                if (upgradeCode == null) throw new ArgumentNullException(nameof(upgradeCode));

                var productCode = _productCodeFinder.Find(upgradeCode);
                if (productCode == null)
                {
                    return null;
                }

                var appInfo = _installedAppInfoCollector.CollectInfoAboutApp(productCode.Value);
                return _versionParser.ParseVersion(appInfo?.Version);
            }
            catch (Exception ex)
            {
                // upgradeCode is interpolated as-is, so a null shows as empty quotes in the
                // message.
                Logger.Exception(ex, $"Something went wrong while getting installed version of the MSI package using UpgradeCode(\"{upgradeCode}\"). ");
            }

            return null;
        }
    }
}
