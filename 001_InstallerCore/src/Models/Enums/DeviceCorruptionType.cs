namespace Installer.Core.Models.Enums
{
    /// <summary>
    ///     Device corruption signals additional "fix" to be required before proceeding with actual driver operation
    /// </summary>
    public enum DeviceCorruptionType
    {
        RegistryKeyCorruption,
        FilesCorruption,
        RebootRequired,
        /// <summary>
        /// The default value, 0, is RegistryKeyCorruption, not NoCorruption, because values start
        /// at zero.
        /// </summary>
        NoCorruption
    }
}
