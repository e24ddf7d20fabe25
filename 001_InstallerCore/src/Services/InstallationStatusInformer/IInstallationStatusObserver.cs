/*
 * Observer callback that receives each installation status as a string rather than as the
 * InstallationStatus enum, along with optional message parameters.
 */
namespace Installer.Core.Services.InstallationStatusInformer
{
    /// <summary>
    ///     React on InstallationStatus
    /// </summary>
    public interface IInstallationStatusObserver
    {
        public void ReactOnInstallationStatus(string status, params string[] messageParameters);
    }
}
