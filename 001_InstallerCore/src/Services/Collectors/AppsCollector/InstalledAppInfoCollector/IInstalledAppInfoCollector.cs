using Installer.Core.Models;
using System;

namespace Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector
{
    public interface IInstalledAppInfoCollector
    {
        /// <summary>
        /// This looks up by product code. The finders below map between upgrade codes and product
        /// codes.
        /// </summary>
        public InstalledAppInfo CollectInfoAboutApp(Guid productCode);
    }

    public interface IProductCodeFinder
    {
        /// <summary>
        /// The result is nullable, so callers must handle an upgrade code that has no product code.
        /// </summary>
        public Guid? Find(string upgradeCode);
    }

    public interface IUpgradeCodeFormatChanger
    {
        /// <summary>
        ///     Changes order of parts within the code sections
        ///     For instance, if sections are {8-4-4-4-12}, then the order of - for instance - third section {0-1-2-3} should be changed to {3-2-1-0}
        /// </summary>
        public string ReverseFormat(string code);
    }
}
