/*
 * Tracks results keyed by INF file rather than by device, and derives counts, the last fatal error
 * code and an overall outcome by querying the result list on each access. Callers add (inf file,
 * result) pairs, and Reset clears them while the target count set in the constructor remains.
 */
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.Driver
{
    public class InfOperationsSummary
    {
        public InfOperationsSummary(int targetOperationsAmount)
        {
            OperationsAmount = targetOperationsAmount;
        }

        public IList<(IInfFile fromInf, DriverResult fromResult)> OperationsResults { get; } =
            new List<(IInfFile fromInf, DriverResult fromResult)>();

        public int OperationsAmount { get; }

        /// <summary>
        /// For example, results Success, FatalFailure and FailureButContinue give 1 here and 1 for
        /// SoftFailedOperationsAmount; other OperationResult values fall in neither count.
        /// </summary>
        public int FatalFailedOperationsAmount => OperationsResults.Count(o =>
            o.fromResult.OperationResult == OperationResult.FatalFailure);

        public int SoftFailedOperationsAmount => OperationsResults.Count(o =>
            o.fromResult.OperationResult == OperationResult.FailureButContinue);

        /// <summary>
        /// Takes the WinApiReturnCode of the latest fatal entry in insertion order, or null when no
        /// entry is fatal.
        /// </summary>
        public int? LastErrorCodeOnFatalFailure => OperationsResults.LastOrDefault(o =>
            o.fromResult.OperationResult == OperationResult.FatalFailure).fromResult?.WinApiReturnCode;

        public bool SomeOperationsFatalFailed => FatalFailedOperationsAmount > 0;

        /// <summary>
        /// Also returns true for an empty list.
        /// </summary>
        public bool AllOperationsSucceeded => OperationsResults.All(o =>
            o.fromResult.OperationResult == OperationResult.Success);

        /// <summary>
        /// Highest enum value wins as the summary; null when no results have been added.
        /// </summary>
        public OperationResult? SummaryOperationResult => OperationsResults
            .OrderByDescending(o => o.fromResult.OperationResult)
            .FirstOrDefault().fromResult?.OperationResult;

        public RebootType? SummaryRebootType => OperationsResults
            .OrderByDescending(o => o.fromResult.Reboot)
            .FirstOrDefault().fromResult?.Reboot;

        public void Reset()
        {
            OperationsResults.Clear();
        }
    }
}
