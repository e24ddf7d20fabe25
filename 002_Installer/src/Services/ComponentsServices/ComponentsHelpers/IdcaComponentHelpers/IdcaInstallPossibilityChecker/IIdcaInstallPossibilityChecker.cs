/*
 * Declares the overall check of whether Idca installation is possible for a given installer path.
 */
namespace Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers.IdcaInstallPossibilityChecker
{
    public interface IIdcaInstallPossibilityChecker
    {
        bool IsPossible(string installerPath);
    }
}
