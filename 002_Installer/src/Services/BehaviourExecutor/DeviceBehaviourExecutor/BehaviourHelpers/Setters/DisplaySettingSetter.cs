/*
 * Applies a display resolution given on the command line, if one was given. The resolution code
 * from the parsed switches becomes a DisplaySetting and is checked by the validator. Only then is
 * it applied on a thread-pool thread, and the applier's own result is returned.
 */
using System;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Services.SpecialModeServices.DisplaySettingService;
using Installer.Core.Utilities;
using Installer.Core.Utilities.Logging;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourHelpers.Setters
{
    public class DisplaySettingSetter : IDisplaySettingSetter
    {
        private readonly IArgsParserService _argsParserService;
        private readonly IDisplayResolutionSetter _displayResolutionSetter;
        private readonly IDisplaySettingValidator _displaySettingValidator;

        public DisplaySettingSetter(IArgsParserService argsParserService, IDisplayResolutionSetter displayResolutionSetter, IDisplaySettingValidator displaySettingValidator)
        {
            _argsParserService = argsParserService ?? throw new ArgumentNullException(nameof(argsParserService));
            _displayResolutionSetter = displayResolutionSetter ?? throw new ArgumentNullException(nameof(displayResolutionSetter));
            _displaySettingValidator = displaySettingValidator ?? throw new ArgumentNullException(nameof(displaySettingValidator));
        }

        public async Task<IOperationResult> SetNewDisplaySettingsAsync()
        {
            try
            {
                string resCode = _argsParserService.ParsedSwitches.ResCode;
                // No resolution switch means there is nothing to do, and that counts as success.
                if(resCode == null)
                    return ResultHelpers.GeneralSuccessfulResult;

                var displaySetting = new DisplaySetting(resCode);
                // An invalid setting is skipped and still reported as success, so the result does
                // not tell callers that it was ignored.
                if (_displaySettingValidator.IsSettingValid(displaySetting))
                {
                    return await Task.Run(() => _displayResolutionSetter.ApplyDisplaySetting(displaySetting)).ConfigureAwait(false);
                }

                return ResultHelpers.GeneralSuccessfulResult;
            }
            catch(Exception e)
            {
                Logger.Exception(e);
            }

            // Exceptions from building, validating or applying the setting are logged and become a
            // fatal failure with no reboot.
            return ResultHelpers.GetGeneralResult(OperationResult.FatalFailure, RebootType.NoReboot);
        }
    }
}
