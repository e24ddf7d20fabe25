namespace Installer.Models
{
    /// <summary>
    /// Main window model for MVVM.
    /// </summary>
    public class MainWindowModel
    {
        /// <summary>
        /// Gets or sets a value indicating whether is it pre-install step now.
        /// </summary>
        public bool IsPreInstallStep { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is it setup step now.
        /// </summary>
        public bool IsSetupStep { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is it install step now.
        /// </summary>
        public bool IsInstallStep { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is it install done step now.
        /// </summary>
        public bool IsDoneStep { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether is it loading bar enabled.
        /// </summary>
        public bool IsLoadingBar { get; set; }

        /// <summary>
        /// Gets or sets package version text.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets installer version.
        /// </summary>
        public string InstallerVersion { get; set; } = string.Empty;
    }
}
