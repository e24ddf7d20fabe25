namespace Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker.Validators
{
    /// <summary>
    /// The platform is not prepared while Windows waits for a reboot.
    /// </summary>
    public interface IDeviceRebootRequiredValidator : IPlatformValidator
    {
    }
}
