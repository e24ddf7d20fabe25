/*
 * Turns a version string into a System.Version object.
 */
using System;

namespace Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector
{
    public interface IVersionParser
    {
        public Version ParseVersion(string stringVersion);
    }
}
