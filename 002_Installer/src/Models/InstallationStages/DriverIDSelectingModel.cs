namespace Installer.Models.InstallationStages
{
    /// <summary>
    /// Display state for the driver ID selection stage.
    /// </summary>
    public class DriverIDSelectingModel
    {
        public bool IsDetailsInfoVisible { get; set; }
    }
}
