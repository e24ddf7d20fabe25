/*
 * Fallback model that DeviceFactory builds when a class GUID has no dedicated device type.
 */
using Installer.Core.Models.Enums;

namespace Installer.Core.Services.Readers.DevicesReader.DeviceModels
{
    public class GeneralDevice : BaseDevice, IDevice
    {
        public DeviceSetupClassType SetupClassType => DeviceSetupClassType.General;
    }
}
