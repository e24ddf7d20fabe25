namespace Installer.Core.Models.Enums
{
    /// <summary>
    /// Bind device setup class type according to String Section Mapping
    /// table from https://docs.microsoft.com/en-us/windows-hardware/drivers/install/system-defined-device-setup-classes-available-to-vendors
    /// </summary>
    public enum DeviceSetupClassType
    {
        /// <summary>
        /// Unknown is first with value 0, so an unassigned class reads as Unknown.
        /// </summary>
        Unknown,
        General,
        Display,
        Media,
        Extension,
        System,
        SoftwareComponent,
        USBDevice
    }
}
