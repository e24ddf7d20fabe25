namespace Installer.Models.InstallationStages
{
    /// <summary>
    /// Holds the step text shown while drivers are being prepared.
    /// </summary>
    public class PreparingDriversModel
    {
        public string PreparingDriversStep { get; set; }
    }
}
