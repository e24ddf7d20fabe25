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
    /// UninstallationExecutionOrder; the definers often set only one of the two, so an order left
    /// unset takes the other one.
    /// </summary>
    public abstract class DriverOperation
    {
        public const string LoggerMessageOnSuccess = "The operation has been executed successfully.";

        private int? _executionOrder;
        private int? _uninstallationExecutionOrder;

        public int ExecutionOrder
        {
            get => _executionOrder ?? _uninstallationExecutionOrder ?? 0;
            set => _executionOrder = value;
        }

        public int UninstallationExecutionOrder
        {
            get => _uninstallationExecutionOrder ?? _executionOrder ?? 0;
            set => _uninstallationExecutionOrder = value;
        }

        public OperationsGroup RelatedGroup { get; set; }

        public IList<Condition> OperationOwnConditions { get; } = new List<Condition>();

        /// <summary>
        /// The group's conditions followed by the operation's own.
        /// </summary>
        public IEnumerable<Condition> AllConditionsToSatisfy =>
            (RelatedGroup?.Conditions ?? Enumerable.Empty<Condition>()).Concat(OperationOwnConditions);

        public bool OperationHasBeenExecuted { get; protected set; }

        public abstract string OperationUiDescription { get; }

        public abstract string OperationLoggerDescription { get; }

        public abstract Task<IOperationResult> RunAsync();

        public override string ToString() => OperationLoggerDescription;
    }
}
