/*
 * Declares a version-based check of whether Idsa is visible for an installer path.
 */
namespace Installer.Services.ComponentsServices.ComponentsHelpers.IdsaComponentHelpers.IdsaVisibilityChecker.Checkers
{
    public interface IDependingOnVersionChecker
    {
        bool IsIdsaVisible(string installerPath);
    }
}
