/*
 * Closing takes a cleanup flag, an exit code and reboot, false by default.
 */
using Installer.Core.Models.Enums;

namespace Installer.Services.ApplicationServices.AppCloser
{
    public interface IAppCloser
    {
        void CloseApp(bool cleanUp, WinExitCodes exitCode, bool reboot = false);
    }
}
