/*
 * Identifier contract that exposes its enumerator and lists ToString as part of the contract.
 */
using Installer.Core.Models.Enums;

namespace Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes
{
    public interface IIdentifier
    {
        string Enumerator { get; }

        string ToString();
    }
}
