namespace Installer.Core.Models
{
    /// <summary>
    /// One installed AppX package. No caller reads a member yet.
    /// </summary>
    public class AppXPackageInfo
    {
    }
}
