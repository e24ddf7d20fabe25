namespace Installer.Core.Models
{
    /// <summary>
    /// One installed AppX package, as Get-AppxPackage lists it.
    /// </summary>
    public class AppXPackageInfo
    {
        public string Name { get; set; }

        public string PackageFamilyName { get; set; }

        public string InstallLocation { get; set; }
    }
}
