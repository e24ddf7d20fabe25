/*
 * Reads the product version stamped in an executable's version resource and turns it into a
 * Version through the injected parser. Any exception, such as one for a missing file, is logged
 * with the path and swallowed, so callers get either a Version or null.
 */
using System;
using System.Diagnostics;
using Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector.AppFileVersionCollector
{
    public class ExeAppFileVersionCollector : IExeAppFileVersionCollector
    {
        private readonly IVersionParser _versionParser;

        public ExeAppFileVersionCollector(IVersionParser versionParser)
        {
            _versionParser = versionParser ?? throw new ArgumentNullException(nameof(versionParser));
        }
        
        public Version GetVersion(string exeFilePath)
        {
            try
            {
                // A null or empty path returns null straight away, without the log entry that
                // other failures get.
                if (string.IsNullOrEmpty(exeFilePath))
                {
                    return null;
                }

                var versionInfo = FileVersionInfo.GetVersionInfo(exeFilePath);
                // ProductVersion can be null or free text such as "1.2.3-beta". The parser turns
                // either into null.
                return _versionParser.ParseVersion(versionInfo.ProductVersion);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, $"Something went wrong while getting current version of the extras component. File name = \"{exeFilePath ?? "NULL"}\".");
            }

            return null;
        }
    }

}
