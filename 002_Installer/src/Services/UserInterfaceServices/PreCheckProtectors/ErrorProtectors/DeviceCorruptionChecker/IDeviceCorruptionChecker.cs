namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.DeviceCorruptionChecker
{
    /// <summary>
    /// Fails when a device's driver is broken.
    /// </summary>
    public interface IDeviceCorruptionChecker : IPreInstallUiModeChecker
    {
    }
}
