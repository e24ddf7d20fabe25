/*
 * GetExitCode turns a WinExitCodes value into a plain int exit code.
 */
using Installer.Core.Models.Enums;

namespace Installer.Services.ApplicationServices.AppExitCodeSelector
{
    public interface IAppExitCodeSelector
    {
        int GetExitCode(WinExitCodes exitCode);
    }
}
