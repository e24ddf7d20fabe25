namespace Installer.Core.Models.Enums
{
    /// <summary>
    /// DDInstall section types - section names which contain these names can describe main section, or sections which are used by them
    /// </summary>
    public enum DDInstallSectionType
    {
        /// <summary>
        /// Values follow declaration order. Unknown stays last as the catch-all for section names
        /// that were not clarified.
        /// </summary>
        Main,
        Components,
        Events,
        HW,
        Interfaces,
        Services,
        Software,
        WMI,
        Unknown /* Looks like NSIS has a 32 char limit for section names so this happens when the section name has not been clarified appropriately */
    }
}
