namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker
{
    /// <summary>
    /// Fails when the platform is not ready for installation.
    /// </summary>
    public interface IPlatformPreparationChecker : IPreInstallUiModeChecker
    {
    }
}
