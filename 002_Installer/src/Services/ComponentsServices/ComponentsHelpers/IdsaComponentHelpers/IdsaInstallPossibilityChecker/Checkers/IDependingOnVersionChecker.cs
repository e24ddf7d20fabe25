/*
 * Declares a version-based check of whether Idsa installation is possible for an installer path.
 */
namespace Installer.Services.ComponentsServices.ComponentsHelpers.IdsaComponentHelpers.IdsaInstallPossibilityChecker.Checkers
{
    public interface IDependingOnVersionChecker
    {
        bool IsIdsaInstallationPossible(string installerPath);
    }
}
