namespace Installer.Core.Models.Enums
{
    /// <summary>
    /// Values as returned by GetProtectionStatus of WMI Win32_EncryptableVolume; raw numbers are cast to it.
    /// </summary>
    public enum ProtectionStatus
    {
        PROTECTION_OFF = 0,
        PROTECTION_ON = 1,
        PROTECTION_UNKNOWN = 2
    }
}
