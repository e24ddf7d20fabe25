namespace Installer.Models.Enums
{
    /// <summary>
    /// Kinds of consent. Idca is the only member.
    /// </summary>
    public enum ConsentType
    {
        Idca
    }
}
