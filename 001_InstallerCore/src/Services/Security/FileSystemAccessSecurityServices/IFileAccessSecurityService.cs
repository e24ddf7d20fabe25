/*
 * Applies an access rule to a single file given by name.
 */
namespace Installer.Core.Services.Security.FileSystemAccessSecurityServices
{
    public interface IFileAccessSecurityService
    {
        void SetSafeRuleForFile(string fileName);
    }
}
