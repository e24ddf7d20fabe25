/*
 * Installation progress stages sent to status observers; uninstalling graphics is zero, so an
 * unset value reads as that stage.
 */
namespace Installer.Core.Models.Enums
{
    public enum InstallationStatus
    {
        UninstallingGraphicsDriver,
        UninstallingAudioDriver,
        InstallingNewGraphicsDriver,
        InstallingNewAudioDriver,
        PreparingDriverResources,
        InitializingInstallation,
        CollectingInfoAboutDrivers,
        RevertingDriverOperations,
        FinalizingOperations,
        InstallingExtras
    }
}
