namespace Installer.Models.InstallationStages
{
    /// <summary>
    /// Texts and button visibilities for the stage shown after an operation completes.
    /// </summary>
    public class OperationCompleteModel
    {
        public string OperationCompleteHeader { get; set; }

        public string OperationCompleteDescription { get; set; }

        public bool IsRebootRequired { get; set; }

        public bool IsIntelDownloadCenterVisible { get; set; }

        public bool IsUpdateBtnVisible { get; set; }
    }
}
