namespace Installer.Core.Models.Enums
{
    /// <summary>
    /// Represents type of operations that correspond to driver installation or rollback or uninstallation
    /// </summary>
    public enum DriverOperationType
    {
        /// <summary>
        /// Installation is pinned to 0. Uninstallation and Rollback follow as 1 and 2.
        /// </summary>
        Installation = 0,
        Uninstallation,
        Rollback
    }
}
