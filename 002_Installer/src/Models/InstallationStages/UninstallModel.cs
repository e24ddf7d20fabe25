namespace Installer.Models.InstallationStages
{
    /// <summary>
    /// Uninstall stage text, and whether the message or device selection shows.
    /// </summary>
    public class UninstallModel
    {
        public string UninstallDescription { get; set; }

        public bool IsUninstallMessageVisible { get; set; }

        public bool IsSelectionOfDevicesVisible { get; set; }
    }
}
