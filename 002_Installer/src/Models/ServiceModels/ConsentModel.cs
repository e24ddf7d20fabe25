namespace Installer.Models.ServiceModels
{
    /// <summary>
    /// The texts of one consent.
    /// </summary>
    public class ConsentModel
    {
        public string ConsentHeader { get; set; }

        public string ConsentText { get; set; }

        public string ConsentDetailedText { get; set; }
    }
}
