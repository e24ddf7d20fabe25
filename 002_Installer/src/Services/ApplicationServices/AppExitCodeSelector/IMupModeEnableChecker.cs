namespace Installer.Services.ApplicationServices.AppExitCodeSelector
{
    public interface IMupModeEnableChecker
    {
        /// <summary>
        /// Null when the check itself failed.
        /// </summary>
        bool? IsEnabled();
    }
}
