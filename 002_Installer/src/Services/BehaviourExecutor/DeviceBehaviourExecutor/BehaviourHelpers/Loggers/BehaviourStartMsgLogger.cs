/*
 * Logs a behaviour's start message, taken from the message selector for its operation type, first
 * to the installation details log and then to the general log. As a general pre-operation,
 * ExecutePreOperation runs the same logging on a thread-pool task.
 */
using System;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Services.LoggingServices;
using Installer.Core.Utilities.Logging;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourMessageSelector;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.Executors.GeneralPreOpsExecutor;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourHelpers.Loggers
{
    public class BehaviourStartMsgLogger : IBehaviourStartMsgLogger, IGeneralPreOperation
    {
        private readonly IInstallationDetailsLogger _installationDetailsLogger;
        private readonly IBehaviourMessageSelector _behaviourMessageSelector;

        public BehaviourStartMsgLogger(IInstallationDetailsLogger installationDetailsLogger, IBehaviourMessageSelector behaviourMessageSelector)
        {
            _installationDetailsLogger = installationDetailsLogger;
            _behaviourMessageSelector = behaviourMessageSelector;
        }

        public Task ExecutePreOperation(BehaviourDataBundle behaviourDataBundle)
        {
            // Log catches its own exceptions, so the returned task completes normally even when
            // logging fails.
            return Task.Run(() => { Log(behaviourDataBundle); });
        }

        public void Log(BehaviourDataBundle behaviourDataBundle)
        {
            try
            {
                if (behaviourDataBundle == null)
                {
                    // Both this and the missing-selector case throw only to reach the catch below,
                    // so the caller never sees them beyond a logged exception.
                    throw new ArgumentNullException(nameof(behaviourDataBundle));
                }
                var messageSelector = _behaviourMessageSelector.GetMessageSelector(behaviourDataBundle.OperationTypeBundle);
                if (messageSelector == null)
                {
                    throw new InvalidOperationException(nameof(messageSelector));
                }
                _installationDetailsLogger.Log(messageSelector.StartLogMessage);
                Logger.Message(messageSelector.StartLogMessage);
            }
            catch (Exception exception)
            {
                Logger.Exception(exception, "Something went wrong while logging start message of the behaviour.");
            }
        }
    }
}
