/*
 * Checks a requested display setting against the modes the reader returns, comparing both as
 * decoded res codes.
 */
using System;
using System.Linq;
using Installer.Core.Models;

namespace Installer.Core.Services.SpecialModeServices.DisplaySettingService
{
    /// <summary>
    /// A setting is valid when it is one of the modes the display offers.
    /// </summary>
    public class DisplaySettingValidator : IDisplaySettingValidator
    {
        private readonly IDisplaySettingReader _displaySettingReader;
        private readonly IDisplaySettingDecoder _displaySettingDecoder;

        public DisplaySettingValidator(IDisplaySettingReader displaySettingReader, IDisplaySettingDecoder displaySettingDecoder)
        {
            _displaySettingReader = displaySettingReader ?? throw new ArgumentNullException(nameof(displaySettingReader));
            _displaySettingDecoder = displaySettingDecoder ?? throw new ArgumentNullException(nameof(displaySettingDecoder));
        }

        public bool IsSettingValid(DisplaySetting setting)
        {
            var resCode = _displaySettingDecoder.DecodeToResCode(setting);
            // A setting that decodes to null fails at once, without reading any modes. Otherwise
            // the modes are read afresh on each call and matched by exact string, so
            // 1920x1080x32x60 matches only a mode with all four values equal.
            return resCode != null
                   && _displaySettingReader.EnumAvailableDisplayModes().Any(mode => resCode == _displaySettingDecoder.DecodeToResCode(mode));
        }
    }
}
