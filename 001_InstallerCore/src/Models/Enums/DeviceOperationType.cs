namespace Installer.Core.Models.Enums
{
    /// <summary>
    ///     Device operation type - determine decisions rewards and decide about different processes that device may participate in
    /// </summary>
    public enum DeviceOperationType
    {
        /// <summary>
        /// StartOver has value 0, so an unassigned operation reads as StartOver.
        /// </summary>
        StartOver,
        Update,
        Repair,
        Uninstallation,
        AutoInstall
    }
}
