/*
 * Answers with a bool whether a given path counts as an accepted location.
 */
namespace Installer.Core.Services.Security.PathSecureLocationChecker
{
    public interface IPathSecureLocationChecker
    {
        bool IsSafeLocation(string path);
    }
}
