/*
 * Produces the error description when no Windows error code is known. It picks a message by
 * operation type and appends the installer exit code that the selector returns for Warning. It
 * also serves as the fallback of the code-aware description creator. An unmapped type throws into
 * the local catch and is logged, then yields the fatal-failure description.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.Core.Utilities.Logging;
using Installer.Services.ApplicationServices.AppExitCodeSelector;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.DriverMainOperationsErrorsViewModelServices
{
    public class ErrorModelWithoutWinCodeDescriptionCreator : IErrorModelWithoutWinCodeDescriptionCreator
    {
        /// <summary>
        /// AutoInstall and Update share one message. The values are captured when the type is first
        /// initialized.
        /// </summary>
        private static readonly IDictionary<DeviceOperationType, string> ErrorModelWithoutWinCodeDescriptionDefinitions =
            new Dictionary<DeviceOperationType, string>()
            {
                { DeviceOperationType.Uninstallation, Lang.UninstallationFailed_Message },
                { DeviceOperationType.AutoInstall, Lang.InstallationFailed_Message },
                { DeviceOperationType.Update, Lang.InstallationFailed_Message },
                { DeviceOperationType.Repair, Lang.ExceptionView_RepairFailedDescription }
            };

        private readonly IAppExitCodeSelector _appExitCodeSelector;

        public ErrorModelWithoutWinCodeDescriptionCreator(IAppExitCodeSelector appExitCodeSelector)
        {
            _appExitCodeSelector = appExitCodeSelector ?? throw new ArgumentNullException(nameof(appExitCodeSelector));
        }

        public string GetDescription(DeviceOperationType deviceOperationType)
        {
            try
            {
                if (ErrorModelWithoutWinCodeDescriptionDefinitions.ContainsKey(deviceOperationType))
                {
                    var mainMsg = ErrorModelWithoutWinCodeDescriptionDefinitions[deviceOperationType];
                    return GetDescriptionWithInstallerErrorCode(mainMsg);
                }
                // Thrown only so that the catch below logs the unmapped type before the fallback
                // is returned.
                throw new InvalidEnumArgumentException($"The type of device operation is unimplemented. {nameof(DeviceOperationType)} = {deviceOperationType}");
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while getting error model without exit code");
            }
            // Unlike the mapped case, this fallback carries no exit-code line.
            return Lang.ExceptionView_FatalFailureDescription;
        }

        /// <summary>
        /// Example: a mapped message M becomes M, then a newline, the exit-code prefix, a space,
        /// the selected code and a period.
        /// </summary>
        private string GetDescriptionWithInstallerErrorCode(string mainMsg)
        {
            return $"{mainMsg}" +
                $"\n{Lang.ExceptionView_InstallerExitCodePrefix} {_appExitCodeSelector.GetExitCode(WinExitCodes.Warning)}.";
        }
    }
}
