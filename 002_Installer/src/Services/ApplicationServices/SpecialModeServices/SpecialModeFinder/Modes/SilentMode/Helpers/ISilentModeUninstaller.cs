/*
 * Declares the silent-mode uninstall contract: one parameterless asynchronous call that reports
 * its outcome as a WinExitCodes value rather than an IOperationResult.
 */
using Installer.Core.Models.Enums;
using System.Threading.Tasks;

namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.SilentMode.Helpers
{
    public interface ISilentModeUninstaller
    {
        Task<WinExitCodes> ExecuteUninstallAsync();
    }
}
