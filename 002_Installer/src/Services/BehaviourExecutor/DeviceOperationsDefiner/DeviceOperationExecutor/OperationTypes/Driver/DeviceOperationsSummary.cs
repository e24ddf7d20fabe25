/*
 * Collects per-device driver results into a list and derives totals and an overall outcome from
 * that list on every read. Callers append (device, result) pairs to OperationsResults, and each
 * property re-queries the list, so its values always reflect the current contents. Reset empties
 * the list but keeps the target count that was fixed at construction.
 */
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.Driver
{
    public class DeviceOperationsSummary
    {
        public DeviceOperationsSummary(int targetOperationsAmount)
        {
            // This is the expected number of operations, stored as given; nothing compares it with
            // how many results are actually added.
            OperationsAmount = targetOperationsAmount;
        }

        public IList<(IDevice fromDevice, DriverResult fromResult)> OperationsResults { get; } =
            new List<(IDevice fromDevice, DriverResult fromResult)>();

        public int OperationsAmount { get; }

        /// <summary>
        /// Only FatalFailure results count as fatal; FailureButContinue ones are counted separately.
        /// </summary>
        public int FatalFailedOperationsAmount => OperationsResults.Count(o =>
            o.fromResult.OperationResult == OperationResult.FatalFailure);

        public int SoftFailedOperationsAmount => OperationsResults.Count(o =>
            o.fromResult.OperationResult == OperationResult.FailureButContinue);

        /// <summary>
        /// LastOrDefault returns a default tuple when no result is fatal, and that tuple's
        /// fromResult is null, so the ?. yields null instead of throwing.
        /// </summary>
        public int? LastErrorCodeOnFatalFailure => OperationsResults.LastOrDefault(o =>
            o.fromResult.OperationResult == OperationResult.FatalFailure).fromResult?.WinApiReturnCode;

        public bool SomeOperationsFatalFailed => FatalFailedOperationsAmount > 0;

        /// <summary>
        /// All returns true on an empty list, so a summary with no results yet reports success.
        /// </summary>
        public bool AllOperationsSucceeded => OperationsResults.All(o =>
            o.fromResult.OperationResult == OperationResult.Success);

        /// <summary>
        /// Picks the highest enum value as the summary; an empty list gives null.
        /// </summary>
        public OperationResult? SummaryOperationResult => OperationsResults
            .OrderByDescending(o => o.fromResult.OperationResult)
            .FirstOrDefault().fromResult?.OperationResult;

        /// <summary>
        /// This follows the same pattern as SummaryOperationResult: it takes the highest RebootType
        /// value among the results, or null when the list is empty.
        /// </summary>
        public RebootType? SummaryRebootType => OperationsResults
            .OrderByDescending(o => o.fromResult.Reboot)
            .FirstOrDefault().fromResult?.Reboot;

        public void Reset()
        {
            // Only the results are removed; OperationsAmount keeps its constructed value.
            OperationsResults.Clear();
        }
    }
}
