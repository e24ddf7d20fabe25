/*
 * Declares the overall Idsa component visibility check for a given installer path.
 */
namespace Installer.Services.ComponentsServices.ComponentsHelpers.IdsaComponentHelpers.IdsaVisibilityChecker
{
    public interface IIdsaVisibilityChecker
    {
        bool IsIdsaComponentVisible(string installerPath);
    }
}
