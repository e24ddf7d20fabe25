/*
 * Declares the overall Idca visibility check for a given installer path.
 */
namespace Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers.IdcaVisibilityChecker
{
    public interface IIdcaVisibilityChecker
    {
        bool IsIdcaComponentVisible(string installerPath);
    }
}
