using System.Collections.Generic;
using Installer.Core.Models;

namespace Installer.Core.Services.Collectors.AppsCollector.InstalledAppsCollector
{
    /// <summary>
    /// Per its summary, apps are read from registry keys. AppX packages are collected separately.
    /// </summary>
    public interface IInstalledAppsCollector
    {
        /// <summary>
        ///     Collects apps being already installed using registry keys and return their models with detailed data
        /// </summary>
        ICollection<InstalledAppInfo> CollectInstalledApps();
    }
}
