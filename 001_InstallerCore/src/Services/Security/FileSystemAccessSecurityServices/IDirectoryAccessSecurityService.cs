/*
 * Applies access rules to a directory given by name.
 */
namespace Installer.Core.Services.Security.FileSystemAccessSecurityServices
{
    public interface IDirectoryAccessSecurityService
    {
        void SetSafeRulesForDirectory(string directoryName);
    }
}
