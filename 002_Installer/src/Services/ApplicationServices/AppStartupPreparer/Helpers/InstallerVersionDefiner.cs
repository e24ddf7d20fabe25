namespace Installer.Services.ApplicationServices.AppStartupPreparer.Helpers
{
    using System;

    /// <summary>
    /// Definer of current installer version.
    /// </summary>
    public class InstallerVersionDefiner : IInstallerVersionDefiner
    {
        /// <summary>
        /// Gets actual version of Installer.
        /// </summary>
        public Version InstallerVersion => typeof(App).Assembly.GetName().Version;
    }
}
