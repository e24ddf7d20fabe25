/*
 * Finds the installed version of the product an executable belongs to. It reads ProductName from
 * the executable's version resource, looks for an installed app whose Name matches it, and parses
 * that app's Version string. The injected collector supplies the installed-app list on every call,
 * so each lookup enumerates the installed apps again. Any exception is logged and null is
 * returned. Null also comes back when the file has no product name, when no app matches, or when
 * the version string does not parse.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Installer.Core.Models;
using Installer.Core.Services.Collectors.AppsCollector.InstalledAppsCollector;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector.InstalledAppVersionCollector
{
    public class InstalledExeAppVersionCollector : IInstalledExeAppVersionCollector
    {
        private readonly IInstalledAppsCollector _installedAppsCollector;
        private readonly IVersionParser _versionParser;

        public InstalledExeAppVersionCollector(IInstalledAppsCollector installedAppsCollector, IVersionParser versionParser)
        {
            _installedAppsCollector = installedAppsCollector ?? throw new ArgumentNullException(nameof(installedAppsCollector));
            _versionParser = versionParser ?? throw new ArgumentNullException(nameof(versionParser));
        }
        
        public Version GetVersion(string exeFilePath)
        {
            try
            {
                // A null path makes FileVersionInfo throw, and the catch below logs it.
                var productName = GetProductName(exeFilePath);

                if (string.IsNullOrEmpty(productName))
                {
                    return null;
                }

                var productInfo = GetAppWithProductName(productName);
                // productInfo is null when no app matched. ParseVersion then receives null and
                // returns null.
                return _versionParser.ParseVersion(productInfo?.Version);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex,
                $"Something went wrong while getting installed version of the executable component. Path = \"{exeFilePath ?? "NULL"}\".");   
            }
            
            return null;
        }

        /// <summary>
        /// Returns null for a missing or empty ProductName, so the caller only has to test for null
        /// or empty once.
        /// </summary>
        private static string GetProductName(string filePath)
        {
            var productName = FileVersionInfo.GetVersionInfo(filePath).ProductName;

            if (!string.IsNullOrEmpty(productName))
            {
                return productName;
            }

            return null;
        }

        private InstalledAppInfo GetAppWithProductName(string productName)
        {
            // The comparison is ordinal and case-insensitive, so "My App" matches "MY APP" but not
            // "My  App". If names repeat, the first match in enumeration order wins.
            return _installedAppsCollector.CollectInstalledApps().FirstOrDefault(a => a.Name.Equals(productName, StringComparison.OrdinalIgnoreCase));
        }
    }
}
