/*
 * Declares a version-based check of whether Idca installation is possible for a given installer
 * path.
 */
namespace Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers.IdcaInstallPossibilityChecker.Checkers
{
    public interface IIdcaInstallDependingOnVersionDefiner
    {
        bool IsPossible(string installerPath);
    }
}
