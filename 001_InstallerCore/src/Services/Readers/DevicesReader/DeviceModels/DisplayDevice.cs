/*
 * Device model for the Display setup class. DeviceFactory builds it for the Display GUID, and its
 * fixed SetupClassType selects the loader with a Display target.
 */
using System.Collections.Generic;
using Installer.Core.Models.Enums;
using Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceModels
{
    public class DisplayDevice : BaseDevice, IDevice
    {
        public DeviceSetupClassType SetupClassType => DeviceSetupClassType.Display;

        public GfxDeviceType GraphicsDeviceType { get; set; }

        public IIdentifier MatchingDeviceId { get; set; }

        public IList<IIdentifier> CompatibleIds { get; set; } = new List<IIdentifier>();
    }
}
