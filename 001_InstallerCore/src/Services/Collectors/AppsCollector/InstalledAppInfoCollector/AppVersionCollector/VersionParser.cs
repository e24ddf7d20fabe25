/*
 * Turns a version string into a Version, giving null for null or unparseable text such as "1" or
 * "1.2-beta".
 */
using System;

namespace Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector
{
    public class VersionParser : IVersionParser
    {
        public Version ParseVersion(string stringVersion)
        {
            if (stringVersion is not null && Version.TryParse(stringVersion, out var version))
                return version;
            
            return null;
        }
    }
}
