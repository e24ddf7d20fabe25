namespace Installer.Models.InstallationStages
{
    /// <summary>
    /// Update stage description, and visibility of custom install and the component list.
    /// </summary>
    public class UpdateModel
    {
        public bool IsCustomInstallationButtonVisible { get; set; }

        public bool IsSetupComponentsListVisible { get; set; }

        public string Description { get; set; }
    }
}
