/*
 * Reads the version recorded in an MSI package file through MsiApi and converts it with the
 * injected parser. Exceptions are logged with the file path and swallowed, so the result is a
 * Version or null.
 */
using System;
using Installer.Core.Utilities.Logging;
using Installer.Core.WindowsApi.MsiApi;

namespace Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector.AppFileVersionCollector
{
    public class MsiAppFileVersionCollector : IMsiAppFileVersionCollector
    {
        private readonly IVersionParser _versionParser;

        public MsiAppFileVersionCollector(IVersionParser versionParser)
        {
            _versionParser = versionParser ?? throw new ArgumentNullException(nameof(versionParser));
        }
        
        
        public Version GetVersion(string msiFilePath)
        {
            try
            {
                // There is no empty-path guard here. Whatever MsiApi throws for a bad path is
                // caught below and logged.
                var msiVersion = MsiApi.GetVersionInfo(msiFilePath);
                return _versionParser.ParseVersion(msiVersion);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, $"Something went wrong while getting current version of the MSI package. File name = \"{msiFilePath ?? "NULL"}\".");
            }

            return null;
        }
    }
}
