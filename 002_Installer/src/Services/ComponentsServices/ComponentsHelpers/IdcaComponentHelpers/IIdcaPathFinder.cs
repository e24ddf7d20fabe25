/*
 * Declares a parameterless lookup that returns the Idca component path as a string.
 */
namespace Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers
{
    public interface IIdcaPathFinder
    {
        string GetIdcaComponentPath();
    }
}
