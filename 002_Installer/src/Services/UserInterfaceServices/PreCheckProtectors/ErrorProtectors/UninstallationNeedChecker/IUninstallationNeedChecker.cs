namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.UninstallationNeedChecker
{
    /// <summary>
    /// Fails when the installed drivers have to be removed or started over before an update.
    /// </summary>
    public interface IUninstallationNeedChecker : IPreInstallUiModeChecker
    {
    }
}
