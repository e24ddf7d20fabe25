using System;
using Installer.Core.Models;
using Microsoft.Win32;

namespace Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector
{
    /// <summary>
    /// An installed package has an uninstall entry named by its product code, in the 64-bit or the
    /// 32-bit registry view. Null when there is none.
    /// </summary>
    public class InstalledAppInfoCollector : IInstalledAppInfoCollector
    {
        public InstalledAppInfo CollectInfoAboutApp(Guid productCode)
        {
            var appKeyPath = $@"{Constants.UninstallRegKey}\{productCode:B}";
            foreach (var registryView in new[] { RegistryView.Registry64, RegistryView.Registry32 })
            {
                using var localMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, registryView);
                using var appKey = localMachine.OpenSubKey(appKeyPath);
                if (appKey != null)
                {
                    return new InstalledAppInfo { Name = appKey.GetValue("DisplayName") as string, Version = appKey.GetValue("DisplayVersion") as string };
                }
            }

            return null;
        }
    }
}
