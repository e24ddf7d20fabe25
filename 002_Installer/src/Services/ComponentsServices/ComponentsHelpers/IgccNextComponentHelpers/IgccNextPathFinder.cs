/*
 * Finds the IGCC Next MSI in the extras directory tree and returns the full path of the
 * highest-versioned one, or null. Every .msi below that directory is opened to read its upgrade
 * code, and those matching the IGCC Next code are kept. GetTheLatestIgccNextInstaller then ranks
 * them by their parsed MSI version. No extras directory, no match or an exception all give null.
 */
using Installer.Core.Services.Locators.ExtrasLocator;
using Installer.Core.Utilities.Logging;
using Installer.Core.WindowsApi.MsiApi;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace Installer.Services.ComponentsServices.ComponentsHelpers.IgccNextComponentHelpers
{
    public class IgccNextPathFinder : IIgccNextPathFinder
    {
        private readonly IExtrasLocator _extrasLocator;

        public IgccNextPathFinder(IExtrasLocator extrasLocator)
        {
            _extrasLocator = extrasLocator;
        }

        public string GetIgccNextComponentPath()
        {
            try
            {
                var extrasDirectory = _extrasLocator.LocateExtrasDirectory();

                if (extrasDirectory == null)
                {
                    return null;
                }
                    
                // AllDirectories searches every subfolder, so a matching package anywhere below
                // the extras root is considered.
                var allMsiFiles = extrasDirectory.GetFiles("*.msi", SearchOption.AllDirectories);

                return GetTheLatestIgccNextInstaller(allMsiFiles.Where(f => IsIgccNextInstaller(f.FullName)).ToList())?.FullName;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while getting path to IGCC Next component.");
            }
            return null;
        }

        private static bool IsIgccNextInstaller(string fileFullPath)
        {
            // The upgrade code is compared case-insensitively, and a null code reads as no match.
            return MsiApi.GetUpgradeCode(fileFullPath)?.Equals(Constants.IgccNextUpgradeCode, StringComparison.OrdinalIgnoreCase) ?? false;
        }

        private static FileInfo GetTheLatestIgccNextInstaller(ICollection<FileInfo> igccNextInstallers)
        {
            var matchingFiles = new List<(FileInfo file, Version version)>();

            foreach (var igccNextInstaller in igccNextInstallers)
            {
                if(Version.TryParse(MsiApi.GetVersionInfo(igccNextInstaller.FullName), out var versionInfo) && versionInfo != null)
                {
                    matchingFiles.Add(new ValueTuple<FileInfo, Version>(igccNextInstaller, versionInfo));
                }
            }

            // Versions compare numerically per component, so 10.1.0 outranks 9.9.9, and equal
            // versions keep the GetFiles order. Files with unparseable versions were dropped
            // above; if none remain, the result is null.
            return matchingFiles.Any() ? matchingFiles.OrderByDescending(o => o.version).FirstOrDefault().file : null;
        }
    }
}
