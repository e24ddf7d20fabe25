/*
 * Finds the upgrade code for a product code; the result is nullable, so it may be absent.
 */
using System;

namespace Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.UpgradeCodeFinder
{
    public interface IUpgradeCodeFinder
    {
        public Guid? Find(string productCode);
    }
}
