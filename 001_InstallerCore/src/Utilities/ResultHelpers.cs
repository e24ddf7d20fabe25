using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;

namespace Installer.Core.Utilities
{
    public static class ResultHelpers
    {
        public static IOperationResult GeneralSuccessfulResult => GetGeneralResult(OperationResult.Success);

        /// <summary>
        /// Without arguments it gives the non-fatal failure that callers return after a logged exception.
        /// </summary>
        public static IOperationResult GetGeneralResult(OperationResult result = OperationResult.FailureButContinue, RebootType reboot = RebootType.NoReboot, string messageToLog = null)
            => new GeneralResult { OperationResult = result, Reboot = reboot, ResultLogMessage = messageToLog };

        public static IOperationResult GetDriverResult(OperationResult finalResult, RebootType rebootType, int? errorCodeOnFatalFailure = null, string messageToLog = null)
            => new DriverResult { OperationResult = finalResult, Reboot = rebootType, WinApiReturnCode = errorCodeOnFatalFailure, ResultLogMessage = messageToLog };
    }
}
