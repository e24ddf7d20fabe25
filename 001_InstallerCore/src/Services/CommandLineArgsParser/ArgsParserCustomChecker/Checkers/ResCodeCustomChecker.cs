/*
 * Checks the --res value with the display-setting validator and, on failure, lists the resolution
 * codes available. The validator judges a DisplaySetting built from the user's string. For the
 * error text, the reader enumerates display modes and the decoder turns each one into a code.
 */
using Installer.Core.Resources.Languages;
using Installer.Core.Services.SpecialModeServices.DisplaySettingService;
using Installer.Core.Services.CommandLineArgsParser.ArgsParserSwitches;
using System;
using System.Collections.Generic;
using Installer.Core.Models;

namespace Installer.Core.Services.CommandLineArgsParser.ArgsParserCustomChecker.Checkers
{
    public class ResCodeCustomChecker : ICustomParserChecker
    {
        private readonly IDisplaySettingValidator _displaySettingValidator;
        private readonly IDisplaySettingReader _displaySettingReader;
        private readonly IDisplaySettingDecoder _displaySettingDecoder;

        public ResCodeCustomChecker(IDisplaySettingValidator displaySettingValidator, IDisplaySettingReader displaySettingReader, IDisplaySettingDecoder displaySettingDecoder)
        {
            _displaySettingValidator = displaySettingValidator ?? throw new ArgumentNullException(nameof(displaySettingValidator));
            _displaySettingReader = displaySettingReader ?? throw new ArgumentNullException(nameof(displaySettingReader));
            _displaySettingDecoder = displaySettingDecoder ?? throw new ArgumentNullException(nameof(displaySettingDecoder));
        }

        public string GenerateMessageOnError()
        {
            var message = Lang.CommandLineParser_ResolutionCodeError + Environment.NewLine;
            var resCodes = GetAvailableResCodes();

            // The lazy code sequence is enumerated here, so the reader and decoder are called only
            // when an error message is built.
            return message + string.Join(',', resCodes ?? new List<string>());
        }

        public bool IsParsingSuccessful(Switches switches)
        {
            var resCode = switches?.ResCode;
            // An absent --res passes. Otherwise the raw string goes straight into the
            // DisplaySetting constructor and the validator alone decides.
            return resCode == null || _displaySettingValidator.IsSettingValid(new DisplaySetting(resCode));
        }

        private IEnumerable<string> GetAvailableResCodes()
        {
            // A null mode list becomes an empty one, which gives a message with no codes. Modes
            // the decoder cannot turn into a code are skipped.
            var availableResolutions = _displaySettingReader.EnumAvailableDisplayModes() ?? new List<DisplaySetting>();
            foreach (var resolution in availableResolutions)
            {
                var resolutionCode = _displaySettingDecoder.DecodeToResCode(resolution);
                if (resolutionCode == null)
                {
                    continue;
                }

                yield return resolutionCode;
            }
        }
    }
}
