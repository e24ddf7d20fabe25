using System.Text.RegularExpressions;
using Microsoft.Win32;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Helpers.Registry
{
    public static class UninstallationKeyValidator
    {
        public static string CorrectKeyFormatExample => "{61EDE4EB-E98C-47FE-BDA0-783067AE9770}";

        /// <summary>
        /// The pattern is not anchored, so any name that contains a braced 8-4-4-4-12 group passes,
        /// and \w also accepts letters beyond hex and underscores.
        /// </summary>
        public static bool VerifyKeyName(string uninstallKeyName)
        {
            return Regex.IsMatch(uninstallKeyName, @"\{\w{8}\-\w{4}\-\w{4}\-\w{4}\-\w{12}\}");
        }
    }
}
