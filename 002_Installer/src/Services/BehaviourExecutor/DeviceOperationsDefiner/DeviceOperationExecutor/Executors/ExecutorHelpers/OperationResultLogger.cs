using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Utilities.Logging;
using System;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Executors.ExecutorHelpers
{
    /// <summary>
    /// Chooses the log level from the result kind; anything other than FailureButContinue or FatalFailure is logged
    /// as a plain message.
    /// </summary>
    public class OperationResultLogger : IOperationResultLogger
    {
        public void LogOperationResult(IOperationResult result)
        {
            if (result == null)
            {
                throw new ArgumentNullException(nameof(result));
            }

            switch (result.OperationResult)
            {
                default:
                    Logger.Message(result.ResultLogMessage);
                    break;

                case OperationResult.FailureButContinue:
                    Logger.Warning(result.ResultLogMessage);
                    break;

                case OperationResult.FatalFailure:
                    Logger.Error(result.ResultLogMessage);
                    break;
            }
        }
    }
}
