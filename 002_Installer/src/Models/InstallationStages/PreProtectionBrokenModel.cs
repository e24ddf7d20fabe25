namespace Installer.Models.InstallationStages
{
    /// <summary>
    /// Texts, and which of the four answer buttons the stage shows.
    /// </summary>
    public class PreProtectionBrokenModel
    {
        public string Header { get; set; }

        public string Description { get; set; }

        public bool IsYesButtonVisible { get; set; }

        public bool IsNoButtonVisible { get; set; }

        public bool IsCancelButtonVisible { get; set; }

        public bool IsOkButtonVisible { get; set; }
    }
}
