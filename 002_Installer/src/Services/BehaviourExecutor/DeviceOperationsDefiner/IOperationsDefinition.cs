/*
 * Declares one operations definition per DriverOperationType, which turns driver bundles into the
 * ordered DriverOperation sequence.
 */
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes;
using System.Collections.Generic;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner
{
    public interface IOperationsDefinition
    {
        DriverOperationType DriverOperationType { get; }

        /// <summary>
        /// Returns an IEnumerable, which may be evaluated lazily, so enumerating it twice can
        /// repeat the work.
        /// </summary>
        IEnumerable<DriverOperation> GetOrderedOperations(ICollection<DriverDataBundle> driverData);
    }
}
