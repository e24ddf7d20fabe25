/*
 * Gets an installed MSI app's Version by one of two keys: the installer file path or an upgrade
 * code.
 */
using System;

namespace Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector.InstalledAppVersionCollector
{
    public interface IInstalledMsiAppVersionCollector
    {
        public Version GetVersionUsingInstallerPath(string msiFilePath);

        public Version GetVersionUsingUpgradeCode(string upgradeCode);
    }
}
