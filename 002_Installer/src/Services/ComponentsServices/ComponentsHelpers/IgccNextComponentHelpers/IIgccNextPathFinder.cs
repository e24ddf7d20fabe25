/*
 * Declares a parameterless lookup that returns the IgccNext component path as a string.
 */
namespace Installer.Services.ComponentsServices.ComponentsHelpers.IgccNextComponentHelpers
{
    public interface IIgccNextPathFinder
    {
        string GetIgccNextComponentPath();
    }
}
