using Installer.Core.Models.Enums;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor
{
    /// <summary>
    /// The key by which the driver and message selectors are chosen.
    /// </summary>
    public class OperationTypeBundle
    {
        public OperationTypeBundle(DeviceOperationType deviceOperationType, DeviceSetupClassType deviceType)
        {
            DeviceOperationType = deviceOperationType;
            DeviceType = deviceType;
        }

        public DeviceOperationType DeviceOperationType { get; }

        public DeviceSetupClassType DeviceType { get; }
    }
}
