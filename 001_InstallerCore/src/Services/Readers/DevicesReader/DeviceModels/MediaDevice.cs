/*
 * Device model for the Media setup class. Its SetupClassType routes it to MediaDeviceLoader, whose
 * loaders fill MatchingDeviceId and CompatibleIds and re-parse HardwareIds.
 */
using System.Collections.Generic;
using Installer.Core.Models.Enums;
using Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceModels
{
    public class MediaDevice : BaseDevice, IDevice
    {
        public DeviceSetupClassType SetupClassType => DeviceSetupClassType.Media;

        public IIdentifier MatchingDeviceId { get; set; }

        public IList<IIdentifier> CompatibleIds { get; set; } = new List<IIdentifier>();
    }
}
