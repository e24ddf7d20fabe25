namespace Installer.Models
{
    /// <summary>
    /// Warning dialog box model for MVVM.
    /// </summary>
    public class WarningDialogBoxModel
    {
        /// <summary>
        /// Gets or sets dialog box caption message.
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// Gets or sets dialog box body message.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is yes button visible.
        /// </summary>
        public bool IsYesButtonVisible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is no button visible.
        /// </summary>
        public bool IsNoButtonVisible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is cancel button visible.
        /// </summary>
        public bool IsCancelButtonVisible { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is ok button visible.
        /// </summary>
        public bool IsOkButtonVisible { get; set; }
    }
}
