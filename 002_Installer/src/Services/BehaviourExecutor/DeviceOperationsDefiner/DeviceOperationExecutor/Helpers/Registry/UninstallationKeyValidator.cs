using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Helpers.Registry
{
    public static class UninstallationKeyValidator
    {
        public static string CorrectKeyFormatExample => "{61EDE4EB-E98C-47FE-BDA0-783067AE9770}";

        /// <summary>
        /// The whole name must be one braced 8-4-4-4-12 group of hex digits.
        /// </summary>
        public static bool VerifyKeyName(string uninstallKeyName)
        {
            return Regex.IsMatch(uninstallKeyName, @"^\{[0-9A-Fa-f]{8}\-[0-9A-Fa-f]{4}\-[0-9A-Fa-f]{4}\-[0-9A-Fa-f]{4}\-[0-9A-Fa-f]{12}\}$");
        }
    }
}
