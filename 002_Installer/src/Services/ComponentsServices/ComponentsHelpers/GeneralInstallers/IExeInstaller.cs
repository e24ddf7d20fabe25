/*
 * Declares two silent installers, one for executables and one for MSI packages. Each has a plain
 * install and an install that takes extra parameters, and both report success as a bool.
 */
namespace Installer.Services.ComponentsServices.ComponentsHelpers.GeneralInstallers
{
    public interface IExeInstaller
    {
        bool Install(string filePath);

        bool InstallWithParams(string filePath, string parameters);
    }

    public interface IMsiPackageSilentInstaller
    {
        bool Install(string filePath);
        bool InstallWithParams(string filePath, params string[] additionalParams);
    }
}
