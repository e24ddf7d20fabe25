namespace Installer.Models.InstallationStages
{
    /// <summary>
    /// Header, description and reboot button visibility for the errors stage.
    /// </summary>
    public class OperationErrorsModel
    {
        public string OperationErrorsHeader { get; set; }

        public string OperationDescription { get; set; }

        public bool IsRebootWithAutoInstallButtonVisible { get; set; }
    }
}
