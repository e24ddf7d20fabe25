/*
 * Lists available display modes as DisplaySetting values and separately reads the setting
 * currently in effect.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;
using Installer.Core.Models;

namespace Installer.Core.Services.SpecialModeServices.DisplaySettingService
{
    public interface IDisplaySettingReader
    {
        ICollection<DisplaySetting> EnumAvailableDisplayModes();

        DisplaySetting GetActualDisplaySetting();
    }
}
