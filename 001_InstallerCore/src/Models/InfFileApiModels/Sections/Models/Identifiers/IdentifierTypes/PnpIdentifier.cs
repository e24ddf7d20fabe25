namespace Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes
{
    /// <summary>
    /// Adds nothing to IdentifierBase. Only its type sets it apart.
    /// </summary>
    public class PnpIdentifier : IdentifierBase
    {
        public PnpIdentifier(string identifier) : base(identifier)
        {
        }
    }
}
