namespace Installer.Core.Models.Advertisement
{
    /// <summary>
    /// Holds one advertisement fact as a single description text.
    /// </summary>
    public class AdvertFactModel
    {
        public string Description { get; set; }
    }
}
