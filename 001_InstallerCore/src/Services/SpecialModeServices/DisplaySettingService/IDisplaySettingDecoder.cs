/*
 * Turns a DisplaySetting into a resolution code string.
 */
using Installer.Core.Models;

namespace Installer.Core.Services.SpecialModeServices.DisplaySettingService
{
    public interface IDisplaySettingDecoder
    {
        string DecodeToResCode(DisplaySetting setting);
    }
}
