using System;
using Installer.Core.Models.Enums;
using Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes;

namespace Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.Factory
{
    public class IdentifierFactory : IIdentifierFactory
    {
        /// <summary>
        /// Returns null for a null or empty text. For IdentifierType.Unknown the type is taken
        /// from the text: the PCI enumerator gives PCI, any other enumerator or a leading "*"
        /// gives PNP.
        /// </summary>
        public IIdentifier CreateIdentifier(string identifier, IdentifierType identifierType)
        {
            if (string.IsNullOrEmpty(identifier))
            {
                return null;
            }

            if (identifierType == IdentifierType.Unknown)
            {
                identifierType = DefineIdentifierType(identifier);
            }

            return identifierType switch
            {
                IdentifierType.PCI => new PciIdentifier(identifier),
                IdentifierType.PNP => new PnpIdentifier(identifier),
                _ => new UnknownIdentifier(identifier)
            };
        }

        public IIdentifier CreateIdentifier(string identifier) => CreateIdentifier(identifier, IdentifierType.Unknown);

        private static IdentifierType DefineIdentifierType(string identifier)
        {
            if (identifier.StartsWith(@"PCI\", StringComparison.OrdinalIgnoreCase))
            {
                return IdentifierType.PCI;
            }

            return identifier.Contains('\\') || identifier.StartsWith('*') ? IdentifierType.PNP : IdentifierType.Unknown;
        }
    }
}
