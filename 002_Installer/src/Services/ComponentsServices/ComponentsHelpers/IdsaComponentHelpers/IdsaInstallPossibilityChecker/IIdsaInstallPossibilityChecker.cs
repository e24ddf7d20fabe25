/*
 * Declares the overall check of whether Idsa installation is possible for a given installer path.
 */
namespace Installer.Services.ComponentsServices.ComponentsHelpers.IdsaComponentHelpers.IdsaInstallPossibilityChecker
{
    public interface IIdsaInstallPossibilityChecker
    {
        bool IsIdsaInstallationPossible(string installerPath);
    }
}
