/*
 * Builds the error description for a failure that carries a Windows error code. Known codes get a
 * specific message, followed by the code in eight-digit hexadecimal and the installer exit code
 * selected for Warning. Unknown codes, and any exception during this, fall back to the injected
 * creator's plain per-operation description. That fallback still appends the exit code but not the
 * system code.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.Core.Utilities.Logging;
using Installer.Services.ApplicationServices.AppExitCodeSelector;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.DriverMainOperationsErrorsViewModelServices
{
    public class ErrorModelWithWinCodeDescriptionCreator : IErrorModelWithWinCodeDescriptionCreator
    {
        /// <summary>
        /// Keys are the raw signed values passed to GetDescription. A code listed here but not in
        /// AutoRebootDefiner's list gets a detailed description but no reboot button.
        /// </summary>
        private static readonly IDictionary<int, string> WindowsErrorDetailsDefinitions =
            new Dictionary<int, string>()
            {
                { 103, Lang.InstallationFailed_WinApi103ErrorDescription },
                { 247, Lang.InstallationFailed_WinApi247ErrorDescription },
                { 1072, Lang.InstallationFailed_WinApi1072ErrorDescription },
                { -536870377, Lang.InstallationFailed_WinApi217ErrorDescription }
            };

        private readonly IAppExitCodeSelector _appExitCodeSelector;
        private readonly IErrorModelWithoutWinCodeDescriptionCreator _errorModelWithoutWinCodeDescriptionCreator;

        public ErrorModelWithWinCodeDescriptionCreator(IErrorModelWithoutWinCodeDescriptionCreator errorModelWithoutWinCodeDescriptionCreator,
            IAppExitCodeSelector appExitCodeSelector)
        {
            _errorModelWithoutWinCodeDescriptionCreator = errorModelWithoutWinCodeDescriptionCreator ??
                                        throw new ArgumentNullException(nameof(errorModelWithoutWinCodeDescriptionCreator));

            _appExitCodeSelector = appExitCodeSelector ?? throw new ArgumentNullException(nameof(appExitCodeSelector));
        }

        public string GetDescription(DeviceOperationType deviceOperationType, int winApiErrorCode)
        {
            try
            {
                // An unmapped code returns an empty string after a warning is logged. Emptiness is
                // what sends control to the fallback below.
                var additionalErrorInfo = GetErrorDetails(winApiErrorCode);
                if (!string.IsNullOrEmpty(additionalErrorInfo))
                {
                    var hexErrorCode = ConvertIntErrorToHex(winApiErrorCode);
                    return GetDescriptionWithInstallerAndWindowsErrorCode(additionalErrorInfo, hexErrorCode);
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while getting description of the error model with windows code");
            }
            // Reached for unknown codes and after a caught exception. This call sits outside the
            // try block, but the called creator catches its own errors.
            return _errorModelWithoutWinCodeDescriptionCreator.GetDescription(deviceOperationType);
        }

        private static string ConvertIntErrorToHex(int value)
        {
            // Casting to uint makes negative codes print their raw 32-bit pattern rather than a
            // minus sign, and the invariant culture keeps the output the same on every locale.
            // Example: 1072 becomes "0x00000430".
            return string.Format(CultureInfo.InvariantCulture, "0x{0:X8}", (uint)value);
        }

        private static string GetErrorDetails(int winApiErrorCode)
        {
            if (WindowsErrorDetailsDefinitions.ContainsKey(winApiErrorCode))
                return WindowsErrorDetailsDefinitions[winApiErrorCode];

            Logger.Warning($"The specified {nameof(winApiErrorCode)} = {winApiErrorCode} is not supported.");
            return string.Empty;
        }

        /// <summary>
        /// Layout: the message; on a new line, the system-code prefix and the hex code; on a third
        /// line, the installer exit-code prefix, the code and a closing period.
        /// </summary>
        private string GetDescriptionWithInstallerAndWindowsErrorCode(string mainMsg, string winErrorCodeInHex)
        {
            return $"{mainMsg}" +
                $"\n{Lang.ExceptionView_SystemErrorCodePrefix} {winErrorCodeInHex}" +
                $"\n{Lang.ExceptionView_InstallerExitCodePrefix} {_appExitCodeSelector.GetExitCode(WinExitCodes.Warning)}.";
        }
    }
}
