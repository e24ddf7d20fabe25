/*
 * Turns one IOperationResult into one WinExitCodes value, as the silent uninstaller does after the
 * behaviour executor runs.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;

namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.SilentMode.Helpers
{
    public interface IOperationResultToExitCodeConverter
    {
        WinExitCodes ConvertOpsResultToWinExitCode(IOperationResult operationsResult);
    }
}
