/*
 * Looks up the product code of the installed product registered under a given upgrade code. The
 * format changer packs the upgrade code into registry form, and the result is used as a subkey
 * name under Constants.UpgradeCodesRegKey in HKLM. The first value name in that key is a packed
 * product code, which is unpacked back into a Guid. The 64-bit registry view is tried before the
 * 32-bit view. Exceptions are logged and give null, as does a missing key or a key without values.
 */
using System;
using System.IO;
using System.Linq;
using Installer.Core.Utilities.Logging;
using Microsoft.Win32;

namespace Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector
{
    public class ProductCodeFinder : IProductCodeFinder
    {
        private readonly IUpgradeCodeFormatChanger _upgradeCodeFormatChanger;

        public ProductCodeFinder(IUpgradeCodeFormatChanger upgradeCodeFormatChanger)
        {
            _upgradeCodeFormatChanger = upgradeCodeFormatChanger;
        }

        public Guid? Find(string upgradeCode)
        {
            try
            {
                if (upgradeCode == null) throw new ArgumentNullException(nameof(upgradeCode));

                // ReverseFormat logs and returns null on input it cannot pack. The check below
                // turns that null into an exception, so the upgrade code appears in the log.
                var regCode = _upgradeCodeFormatChanger.ReverseFormat(upgradeCode);

                if (regCode == null)
                {
                    throw new InvalidOperationException($"UpgradeCode after converting to registry format is NULL.");
                }

                // Path.Combine only joins the two registry segments with a backslash. The using
                // declaration disposes the returned key when Find exits.
                using var regKey = GetRegistryKey(Path.Combine(Constants.UpgradeCodesRegKey, regCode));
                if (regKey == null) return null;

                // If several value names exist, only the first, in the order the registry returns
                // them, is used.
                var valueName = regKey.GetValueNames().FirstOrDefault();
                if (string.IsNullOrEmpty(valueName)) return null;

                return ConvertFromRegistryFormat(valueName);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, $"Something went wrong while finding productCode for upgradeCode. UpgradeCode = \"{upgradeCode ?? "NULL"}\".");
            }

            return null;
        }

        /// <summary>
        /// The 64-bit key is kept only when it exists and has at least one value. Otherwise it is
        /// disposed and the 32-bit view's key is returned, which may be null or have no values. The
        /// caller owns the returned key and must dispose it.
        /// </summary>
        private static RegistryKey GetRegistryKey(string registryPath)
        {
            using var localMachine64 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64);

            var regKey = localMachine64.OpenSubKey(registryPath);
            if (regKey?.GetValueNames()?.Any() == true)
                return regKey;
            regKey?.Dispose();

            using var localMachine32 = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32);
            return localMachine32.OpenSubKey(registryPath);
        }

        private Guid ConvertFromRegistryFormat(string code)
        {
            // A packed code is exactly 32 hex characters with no braces or dashes. Any other
            // length is rejected before unpacking.
            if (code == null || code.Length != 32)
            {
                throw new FormatException("Product code was in an invalid format");
            }
            
            var product32Code = _upgradeCodeFormatChanger.ReverseFormat(code);

            if (product32Code == null)
            {
                throw new InvalidOperationException($"Product code is NULL.");
            }

            // ReverseFormat returns 32 digits without dashes, which Guid.Parse accepts as the
            // undashed form.
            return Guid.Parse(product32Code);
        }
    }
}
