/*
 * Converts a sequence of raw identifier strings into a list of IIdentifier objects; one
 * IdentifierType argument applies to every string in the call.
 */
using System.Collections.Generic;
using Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes;
using Installer.Core.Models.Enums;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.StringToIdentifierConverter
{
    public interface IStringToIdentifierConverter
    {
        IList<IIdentifier> Convert(IEnumerable<string> identifiers, IdentifierType identifierType);
    }
}
