namespace Installer.Core.Services.Locators.MupFileLocator
{
    /// <summary>
    ///     Used to locate directory and return absolute path for intel mup file provided with the installer
    ///     eg. App/Installer/MUP/IntelMetaDataUpgradeability/IntelMetaDataUpgradeability.exe
    /// </summary>
    public interface IMupFileLocator
    {
        /// <summary>
        ///     Locates MupFile - in case if it'ss not there, return null
        /// </summary>
        public string Locate();
    }
}
