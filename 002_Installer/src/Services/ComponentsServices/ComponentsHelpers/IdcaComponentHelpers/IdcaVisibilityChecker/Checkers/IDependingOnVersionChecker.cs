/*
 * Declares a version-driven check of Idca visibility that takes an installer path.
 */
namespace Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers.IdcaVisibilityChecker.Checkers
{
    public interface IDependingOnVersionChecker
    {
        bool IsComponentVisible(string installerPath);
    }
}
