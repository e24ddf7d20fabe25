/*
 * Reads a Version for an MSI package, given its file path.
 */
using System;

namespace Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector.AppFileVersionCollector
{
    public interface IMsiAppFileVersionCollector
    {
        public Version GetVersion(string msiFilePath);
    }
}
