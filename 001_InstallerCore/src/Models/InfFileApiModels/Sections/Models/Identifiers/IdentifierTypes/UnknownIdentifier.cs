namespace Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes
{
    /// <summary>
    /// Adds nothing to IdentifierBase. Only its type sets it apart.
    /// </summary>
    public class UnknownIdentifier : IdentifierBase
    {
        public UnknownIdentifier(string identifier) : base(identifier)
        {
        }
    }
}
