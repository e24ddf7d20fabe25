/*
 * Model that DeviceFactory builds for a DeviceInfo whose class GUID is Guid.Empty.
 */
using Installer.Core.Models.Enums;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceModels
{
    public class UnknownDevice : BaseDevice, IDevice
    {
        public DeviceSetupClassType SetupClassType => DeviceSetupClassType.Unknown;
    }
}
