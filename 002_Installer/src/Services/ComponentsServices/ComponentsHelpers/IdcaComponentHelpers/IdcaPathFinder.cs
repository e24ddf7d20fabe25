/*
 * Finds the IDCA MSI package under the extras directory and returns its full path, or null.
 * GetIdcaComponentPath lists every .msi file in that directory tree and keeps those whose upgrade
 * code matches the IDCA constant. GetTheLatestIdcaInstaller then picks the one with the highest
 * parseable version. A missing extras directory, no match or any exception all give null.
 */
using Installer.Core.Services.Locators.ExtrasLocator;
using Installer.Core.Utilities.Logging;
using Installer.Core.WindowsApi.MsiApi;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers
{
    public class IdcaPathFinder : IIdcaPathFinder
    {
        private readonly IExtrasLocator _extrasLocator;

        public IdcaPathFinder(IExtrasLocator extrasLocator)
        {
            _extrasLocator = extrasLocator;
        }

        public string GetIdcaComponentPath()
        {
            try
            {
                var extrasDirectory = _extrasLocator.LocateExtrasDirectory();

                if (extrasDirectory == null)
                {
                    return null;
                }

                // SearchOption.AllDirectories includes every subfolder, so a package nested at any
                // depth is considered.
                var allMsiFiles = extrasDirectory.GetFiles("*.msi", SearchOption.AllDirectories);

                return GetTheLatestIdcaInstaller(allMsiFiles.Where(f => IsIdcaInstaller(f.FullName)).ToList())?.FullName;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while getting path to IDCA component.");
            }
            return null;
        }

        private static bool IsIdcaInstaller(string fileFullPath)
        {
            // The upgrade code is compared case-insensitively, and a null code counts as no match.
            return MsiApi.GetUpgradeCode(fileFullPath)?.Equals(Constants.IdcaUpgradeCode, StringComparison.OrdinalIgnoreCase) ?? false;
        }

        private static FileInfo GetTheLatestIdcaInstaller(ICollection<FileInfo> idcaInstallers)
        {
            var matchingFiles = new List<(FileInfo file, Version version)>();

            foreach (var idcaInstaller in idcaInstallers)
            {
                if (Version.TryParse(MsiApi.GetVersionInfo(idcaInstaller.FullName), out var versionInfo) && versionInfo != null)
                {
                    matchingFiles.Add(new ValueTuple<FileInfo, Version>(idcaInstaller, versionInfo));
                }
            }

            // Version compares each component numerically, so 1.2.10 beats 1.2.9. Among equal
            // versions the stable sort keeps the GetFiles order, and an empty list gives null.
            return matchingFiles.Any() ? matchingFiles.OrderByDescending(o => o.version).FirstOrDefault().file : null;
        }
    }
}
