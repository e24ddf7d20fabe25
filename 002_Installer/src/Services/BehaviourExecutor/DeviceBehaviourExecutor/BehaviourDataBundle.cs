using System.Collections.Generic;
using Installer.Core.Models;
using Installer.Core.Models.Results;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor
{
    /// <summary>
    /// What one executor works on: the devices, the operation, the drivers chosen for them and the
    /// results gathered along the way.
    /// </summary>
    public class BehaviourDataBundle
    {
        public BehaviourDataBundle(ICollection<DeviceDataBundle> operationDeviceBundle, OperationTypeBundle operationTypeBundle)
        {
            OperationDeviceBundle = operationDeviceBundle;
            OperationTypeBundle = operationTypeBundle;
        }

        public ICollection<DeviceDataBundle> OperationDeviceBundle { get; }

        public OperationTypeBundle OperationTypeBundle { get; }

        public ICollection<DriverDataBundle> DriversToInstall { get; set; } = new List<DriverDataBundle>();

        public ICollection<DriverDataBundle> DriversToUninstall { get; set; } = new List<DriverDataBundle>();

        public ICollection<IOperationResult> OperationResults { get; } = new List<IOperationResult>();
    }
}
