/*
 * Finds the upgrade code that an installed product code belongs to by searching the registry in
 * the opposite direction from ProductCodeFinder. The format changer packs the product code. Each
 * subkey under Constants.UpgradeCodesRegKey in the 64-bit HKLM view is then checked for a value
 * name containing it. The first matching subkey's name is the packed upgrade code, which is
 * unpacked into a Guid. Only the 64-bit view is searched, and exceptions from the registry or from
 * unpacking propagate to the caller.
 */
using System;
using System.Linq;
using Installer.Core.Utilities.Logging;
using Microsoft.Win32;

namespace Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.UpgradeCodeFinder
{
    public class UpgradeCodeFinder : IUpgradeCodeFinder
    {
        private readonly IUpgradeCodeFormatChanger _upgradeCodeFormatChanger;

        public UpgradeCodeFinder(IUpgradeCodeFormatChanger upgradeCodeFormatChanger)
        {
            _upgradeCodeFormatChanger = upgradeCodeFormatChanger;
        }

        public Guid? Find(string productCode)
        {
            // ReverseFormat returns null for null or malformed input, which ends the search before
            // the registry is opened.
            var productCodeSearchString = _upgradeCodeFormatChanger.ReverseFormat(productCode);
            if (productCodeSearchString == null) return null;

            using var localMachine64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);

            using var upgradeCodesKey = localMachine64.OpenSubKey(Constants.UpgradeCodesRegKey);
            if (upgradeCodesKey == null) return null;

            foreach (var subKeyName in upgradeCodesKey.GetSubKeyNames())
            {
                using var subKey = upgradeCodesKey.OpenSubKey(subKeyName);
                if (subKey == null) continue;

                // Matching is a case-insensitive substring search over the value names of each
                // upgrade-code subkey.
                if (subKey.GetValueNames().Any(s => s.IndexOf(productCodeSearchString, StringComparison.OrdinalIgnoreCase) >= 0))
                {
                    // subKey.Name holds the full registry path, so the segment after the last
                    // backslash is the subkey's own name, the packed upgrade code.
                    var packedUpgradeCode = subKey.Name.Split('\\').LastOrDefault();
                    return packedUpgradeCode == null ? (Guid?) null : ConvertFromRegistryFormat(packedUpgradeCode);
                }
            }

            return null;
        }

        /// <summary>
        /// Throws FormatException unless the name is exactly 32 characters. Returns null only when
        /// unpacking fails.
        /// </summary>
        private Guid? ConvertFromRegistryFormat(string upgradeCode)
        {
            if (upgradeCode == null || upgradeCode.Length != 32)
            {
                throw new FormatException("Product code - invalid format");
            }

            var tmpUpgradeCode = _upgradeCodeFormatChanger.ReverseFormat(upgradeCode);

            if (tmpUpgradeCode == null)
            {
                return null;
            }

            return Guid.Parse(tmpUpgradeCode);
        }
    }
}
