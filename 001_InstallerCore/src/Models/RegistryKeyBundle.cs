namespace Installer.Core.Models
{
    /// <summary>
    /// One AddReg registry key of an INF file. No caller reads a member yet.
    /// </summary>
    public class RegistryKeyBundle
    {
    }
}
