/*
 * Writes a behaviour's outcome to both the general log and the installation details log. The texts
 * come from the message selector matched to the bundle's operation type. The overall result is
 * reduced from the per-operation results by the final result getter. Success and
 * FailureButContinue both use the success text, at message and warning level respectively.
 * FatalFailure uses the fail text at error level.
 */
using System;
using System.ComponentModel;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Services.LoggingServices;
using Installer.Core.Utilities.Logging;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourMessageSelector;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Executors.ExecutorHelpers;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourHelpers.Loggers
{
    public class BehaviourResultLogger : IBehaviourResultLogger
    {
        private readonly IInstallationDetailsLogger _installationDetailsLogger;
        private readonly IBehaviourMessageSelector _behaviourMessageSelector;
        private readonly IFinalResultGetter _finalResultGetter;

        public BehaviourResultLogger(IInstallationDetailsLogger installationDetailsLogger, IBehaviourMessageSelector behaviourMessageSelector, IFinalResultGetter finalResultGetter)
        {
            _installationDetailsLogger = installationDetailsLogger ?? throw new ArgumentNullException(nameof(installationDetailsLogger));
            _behaviourMessageSelector = behaviourMessageSelector ?? throw new ArgumentNullException(nameof(behaviourMessageSelector));
            _finalResultGetter = finalResultGetter ?? throw new ArgumentNullException(nameof(finalResultGetter));
        }

        public void Log(BehaviourDataBundle behaviourDataBundle)
        {
            // Unlike the start-message logger, this throws on a null bundle instead of catching
            // and logging.
            if (behaviourDataBundle == null)
            {
                throw new ArgumentNullException(nameof(behaviourDataBundle));
            }
            var messageSelector = _behaviourMessageSelector.GetMessageSelector(behaviourDataBundle.OperationTypeBundle);
            // When no message selector exists for this operation type, nothing is logged and no
            // error is raised.
            if (messageSelector == null)
            {
                return;
            }
            var installerResult = _finalResultGetter.GetInstallerProcessResult(behaviourDataBundle.OperationResults);
            switch (installerResult.OperationResult)
            {
                case OperationResult.Success:
                    Logger.Message(messageSelector.SuccessLogMessage);
                    _installationDetailsLogger.Log(messageSelector.SuccessLogMessage);
                    break;
                case OperationResult.FatalFailure:
                    Logger.Error(messageSelector.FailLogMessage);
                    _installationDetailsLogger.Log(messageSelector.FailLogMessage);
                    break;
                // A failure that lets the run continue still logs the success text, marked only by
                // the warning level in the general log.
                case OperationResult.FailureButContinue:
                    Logger.Warning(messageSelector.SuccessLogMessage);
                    _installationDetailsLogger.Log(messageSelector.SuccessLogMessage);
                    break;
                // Any other OperationResult value throws, so a new enum member needs its own case
                // here.
                default:
                    throw new InvalidEnumArgumentException("The specified OperationResult is unimplemented.");
            }
        }
    }
}
