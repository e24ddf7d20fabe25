using System;
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models.Enums;
using Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.Factory;
using Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.StringToIdentifierConverter
{
    public class StringToIdentifierConverter : IStringToIdentifierConverter
    {
        private readonly IIdentifierFactory _identifierFactory;

        public StringToIdentifierConverter(IIdentifierFactory identifierFactory)
        {
            _identifierFactory = identifierFactory ?? throw new ArgumentNullException(nameof(identifierFactory));
        }

        /// <summary>
        /// A null sequence, as a missing device property gives, converts to an empty list.
        /// </summary>
        public IList<IIdentifier> Convert(IEnumerable<string> identifiers, IdentifierType identifierType)
        {
            return (identifiers ?? Enumerable.Empty<string>())
                .Select(identifier => _identifierFactory.CreateIdentifier(identifier, identifierType))
                .Where(identifier => identifier != null)
                .ToList();
        }
    }
}
