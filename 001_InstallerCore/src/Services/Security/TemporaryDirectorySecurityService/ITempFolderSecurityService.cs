/*
 * Exposes a paired StartFolderSecuring and StopFolderSecuring, both void and taking no arguments.
 */
namespace Installer.Core.Services.Security.TemporaryDirectorySecurityService
{
    public interface ITempFolderSecurityService
    {
        void StartFolderSecuring();

        void StopFolderSecuring();
    }
}
