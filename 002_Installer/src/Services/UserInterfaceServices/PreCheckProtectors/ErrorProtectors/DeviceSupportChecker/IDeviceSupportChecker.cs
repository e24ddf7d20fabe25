namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.DeviceSupportChecker
{
    /// <summary>
    /// Fails when the package has no driver for the devices or the system.
    /// </summary>
    public interface IDeviceSupportChecker : IPreInstallUiModeChecker
    {
    }
}
