using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Utilities;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Executors.ExecutorHelpers
{
    /// <summary>
    /// The worst result and the strongest reboot win; both enums rise with severity. The Windows
    /// error code of a failed driver operation is kept, since the error screen shows it. No results
    /// at all means nothing ran, which is a failure.
    /// </summary>
    public class FinalResultGetter : IFinalResultGetter
    {
        public IOperationResult GetInstallerProcessResult(ICollection<IOperationResult> operationResults)
        {
            if (operationResults == null || operationResults.Count == 0)
            {
                return ResultHelpers.GetGeneralResult(OperationResult.FatalFailure, RebootType.NoReboot, "There is no operation result.");
            }

            var worst = operationResults.Max(r => r.OperationResult);
            // The result loggers know Success, FailureButContinue and FatalFailure only.
            var result = worst > OperationResult.FatalFailure ? OperationResult.FatalFailure : worst;
            var reboot = operationResults.Max(r => r.Reboot);
            var message = operationResults.First(r => r.OperationResult == worst).ResultLogMessage;
            var errorCode = operationResults.OfType<DriverResult>().Where(r => r.WinApiReturnCode != null)
                .OrderByDescending(r => r.OperationResult).FirstOrDefault()?.WinApiReturnCode;

            return errorCode == null
                ? ResultHelpers.GetGeneralResult(result, reboot, message)
                : ResultHelpers.GetDriverResult(result, reboot, errorCode, message);
        }
    }
}
