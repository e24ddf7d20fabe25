/*
 * Declares a parameterless lookup that returns the Idsa component path as a string.
 */
namespace Installer.Services.ComponentsServices.ComponentsHelpers.IdsaComponentHelpers
{
    public interface IIdsaPathFinder
    {
        string GetIdsaComponentPath();
    }
}
