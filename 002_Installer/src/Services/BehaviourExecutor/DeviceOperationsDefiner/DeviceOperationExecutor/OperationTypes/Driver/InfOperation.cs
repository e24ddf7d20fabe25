/*
 * Base for driver operations that act on a set of driver data bundles within an operations group.
 * The constructor rejects null for either argument and stores the group in the inherited
 * RelatedGroup, so derived operations always have both.
 */
using System;
using System.Collections.Generic;
using Installer.Core.Models;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationGroups;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.Driver
{
    public abstract class InfOperation : DriverOperation
    {
        protected InfOperation(ICollection<DriverDataBundle> infOperationFiles, OperationsGroup operationsGroup)
        {
            InfOperationFiles = infOperationFiles ?? throw new ArgumentNullException(nameof(infOperationFiles));
            RelatedGroup = operationsGroup ?? throw new ArgumentNullException(nameof(operationsGroup));
        }

        protected ICollection<DriverDataBundle> InfOperationFiles { get; }
    }
}
