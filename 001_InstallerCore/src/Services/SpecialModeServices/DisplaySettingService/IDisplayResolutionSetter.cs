/*
 * Applies a DisplaySetting and reports the outcome as an IOperationResult instead of a bare bool.
 */
using Installer.Core.Models;
using Installer.Core.Models.Results;

namespace Installer.Core.Services.SpecialModeServices.DisplaySettingService
{
    public interface IDisplayResolutionSetter
    {
        IOperationResult ApplyDisplaySetting(DisplaySetting setting);
    }
}
