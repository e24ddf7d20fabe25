/*
 * Defines what the operation executor needs from every step: ordering numbers, group and own
 * conditions that decide whether the step runs, a flag that subclasses set once their change is
 * made, and the UI and log descriptions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models.Results;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.ConditionTypes;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationGroups;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes
{
    /// <summary>
    /// Base of every driver operation. Install plans sort by ExecutionOrder and uninstall plans by
    /// UninstallationExecutionOrder.
    /// </summary>
    public abstract class DriverOperation
    {
        public const string LoggerMessageOnSuccess = "The operation has been executed successfully.";

        public int ExecutionOrder { get; set; }

        public int UninstallationExecutionOrder { get; set; }

        public OperationsGroup RelatedGroup { get; set; }

        public IList<Condition> OperationOwnConditions { get; } = new List<Condition>();

        /// <summary>
        /// The group's conditions followed by the operation's own.
        /// </summary>
        public IEnumerable<Condition> AllConditionsToSatisfy =>
            (RelatedGroup?.Conditions ?? Enumerable.Empty<Condition>()).Concat(OperationOwnConditions);

        /// <summary>
        /// Subclasses set this only after their change succeeds. The reverse executor undoes an
        /// operation only when it is true.
        /// </summary>
        public bool OperationHasBeenExecuted { get; protected set; }

        public abstract string OperationUiDescription { get; }

        public abstract string OperationLoggerDescription { get; }

        public abstract Task<IOperationResult> RunAsync();

        /// <summary>
        /// The reverse executor's error message formats the operation through this, so it shows the
        /// log description.
        /// </summary>
        public override string ToString() => OperationLoggerDescription;
    }
}
