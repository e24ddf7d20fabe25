namespace Installer.Models
{
    /// <summary>
    /// Model for MVVM to error dialog box.
    /// </summary>
    public class HandledStartupErrorModel
    {
        /// <summary>
        /// Gets or sets caption text for dialog box.
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// Gets or sets text body for dialog box.
        /// </summary>
        public string Description { get; set; }
    }
}
