namespace Installer.Models.InstallationStages
{
    /// <summary>
    /// Description and repair button visibility for the start over stage.
    /// </summary>
    public class StartOverModel
    {
        public string StartOverDescription { get; set; }

        public bool IsRepairButtonVisible { get; set; }
    }
}
