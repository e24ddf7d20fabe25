namespace Installer.Services.ApplicationServices.AppCloser
{
    using System;
    using Core.Services.ResourcesManagers.Helpers.TemporaryFolderManager;
    using Core.Services.Security.TemporaryDirectorySecurityService;
    using Core.Utilities.Logging;

    /// <summary>
    /// Cleaning service for app.
    /// </summary>
    public class PlatformCleaner : IPlatformCleaner
    {
        private readonly ITempFolderSecurityService _tempFolderSecurityService;
        private readonly ITempFolderManager _tempFolderManager;

        /// <summary>
        /// Initializes a new instance of the <see cref="PlatformCleaner"/> class.
        /// </summary>
        /// <param name="tempFolderSecurityService">Service that controls temp folder restricted access.</param>
        /// <param name="tempFolderManager">Temp folder managing service.</param>
        public PlatformCleaner(ITempFolderSecurityService tempFolderSecurityService, ITempFolderManager tempFolderManager)
        {
            _tempFolderSecurityService = tempFolderSecurityService ?? throw new ArgumentNullException(nameof(tempFolderSecurityService));
            _tempFolderManager = tempFolderManager ?? throw new ArgumentNullException(nameof(tempFolderManager));
        }

        /// <summary>
        /// Cleans up temporary directories and files.
        /// </summary>
        public void CleanUpTemps()
        {
            try
            {
                Logger.Message("Cleaning of temporary folders...");

                // Securing stops first, since the restricted access it keeps on the folder could
                // otherwise block deleting it.
                _tempFolderSecurityService.StopFolderSecuring();
                _tempFolderManager.DeleteTempFolder();
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed so closing the app continues without cleanup.
                Logger.Exception(ex);
            }
        }
    }
}
