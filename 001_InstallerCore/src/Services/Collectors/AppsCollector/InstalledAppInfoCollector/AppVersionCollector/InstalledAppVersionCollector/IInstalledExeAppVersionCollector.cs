/*
 * Gets the installed app's Version, looked up from an executable file path.
 */
using System;

namespace Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector.InstalledAppVersionCollector
{
    public interface IInstalledExeAppVersionCollector
    {
        public Version GetVersion(string exeFilePath);
    }
}
