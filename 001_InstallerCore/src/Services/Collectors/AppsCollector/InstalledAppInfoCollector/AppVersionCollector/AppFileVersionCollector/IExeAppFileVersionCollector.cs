/*
 * Reads a Version for an executable, given its file path.
 */
using System;

namespace Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector.AppFileVersionCollector
{
    public interface IExeAppFileVersionCollector
    {
        public Version GetVersion(string exeFilePath);
    }
}
