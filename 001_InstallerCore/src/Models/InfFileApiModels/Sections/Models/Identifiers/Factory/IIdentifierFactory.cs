/*
 * Creates identifier objects from a string, either with an explicit identifier type or, through
 * the second overload, without one.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes;

namespace Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.Factory
{
    public interface IIdentifierFactory
    {
        IIdentifier CreateIdentifier(string identifier, IdentifierType identifierType);

        IIdentifier CreateIdentifier(string identifier);
    }
}
