/*
 * Applies a display setting by passing its width, height, colour depth and frequency to
 * User32Api.ChangeDisplaySetting, then maps the returned code to an operation result. Exceptions
 * raised inside the try are logged and turned into a result instead of reaching the caller.
 */
using System;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Utilities;
using Installer.Core.Utilities.Logging;
using Installer.Core.WindowsApi.User32Api;

namespace Installer.Core.Services.SpecialModeServices.DisplaySettingService
{
    public class DisplayResolutionSetter : IDisplayResolutionSetter
    {
        /// <summary>
        /// A mode that takes effect only after a restart gives success with a final reboot; any
        /// other refusal or error gives a failure that lets the run continue.
        /// </summary>
        public IOperationResult ApplyDisplaySetting(DisplaySetting setting)
        {
            try
            {
                // A null setting throws inside the try, so it is logged and ends in the general
                // result at the bottom rather than in an exception for the caller.
                if (setting == null)
                {
                    throw new ArgumentNullException(nameof(setting));
                }

                var code = User32Api.ChangeDisplaySetting(setting.Width, setting.Height, setting.BitsPerPel, setting.Frequency);
                switch (code)
                {
                    case User32Api.DispChangeSuccessful:
                        return ResultHelpers.GeneralSuccessfulResult;
                    case User32Api.DispChangeRestart:
                        return ResultHelpers.GetGeneralResult(OperationResult.Success, RebootType.FinalReboot);
                    default:
                        // The code goes into the logged message, so a refused change can be told
                        // apart from an exception, which logs no code.
                        return ResultHelpers.GetGeneralResult(messageToLog: $"The display setting was not changed. Code = {code}.");
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while changing the display setting.");
            }

            // This line is reached only after an exception, since the switch returns for every
            // code.
            return ResultHelpers.GetGeneralResult();
        }
    }
}
