/*
 * Lists installed programs from the LocalMachine uninstall registry key. It reads the 64-bit view
 * first, then the 32-bit view, and turns each entry that has a name into an InstalledAppInfo with
 * that name and its version.
 */
using System.Collections.Generic;
using Installer.Core.Models;
using Microsoft.Win32;

namespace Installer.Core.Services.Collectors.AppsCollector.InstalledAppsCollector
{
    /// <summary>
    /// Reads the uninstall entries of both registry views; entries without a display name are not
    /// apps a user sees and are skipped.
    /// </summary>
    public class InstalledAppsCollector : IInstalledAppsCollector
    {
        public ICollection<InstalledAppInfo> CollectInstalledApps()
        {
            var installedApps = new List<InstalledAppInfo>();
            // Both views are opened because they can hold different uninstall entries. Nothing
            // merges entries across views, so the list may hold one item per view for the same
            // program.
            foreach (var registryView in new[] { RegistryView.Registry64, RegistryView.Registry32 })
            {
                using var localMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView);
                using var uninstallKey = localMachine.OpenSubKey(Constants.UninstallRegKey);
                // A missing uninstall key yields an empty array, so that view adds nothing instead
                // of throwing.
                foreach (var appKeyName in uninstallKey?.GetSubKeyNames() ?? new string[0])
                {
                    using var appKey = uninstallKey.OpenSubKey(appKeyName);
                    if (appKey?.GetValue("DisplayName") is string name)
                    {
                        // Version is null when DisplayVersion is absent or is not a string value.
                        installedApps.Add(new InstalledAppInfo { Name = name, Version = appKey.GetValue("DisplayVersion") as string });
                    }
                }
            }

            return installedApps;
        }
    }
}
