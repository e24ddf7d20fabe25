/*
 * Carries one plan request to the operation executor: the driver data, the definer that turns it
 * into ordered operations, a type label for log messages, and whether to verify after the run.
 */
using System.Collections.Generic;
using Installer.Core.Models;
using Installer.Core.Models.Enums;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor
{
    public class InstallerExecutionInfo
    {
        public DriverOperationType DriverOperationType { get; set; }

        public ICollection<DriverDataBundle> DriverOperationData { get; set; }

        public IOperationsDefinition OperationsDefinition { get; set; }

        public bool VerifyOperationsAfterExecution { get; set; }
    }
}
