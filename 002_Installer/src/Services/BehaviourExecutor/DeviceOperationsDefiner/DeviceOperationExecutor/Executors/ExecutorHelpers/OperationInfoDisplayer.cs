using System;
using Installer.Core.Services.LoggingServices;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Executors.ExecutorHelpers
{
    /// <summary>
    /// Writes the operation's UI description to the installation details, which the progress view
    /// shows. The description goes in as a format argument, because it may hold braces (registry
    /// CLSID keys).
    /// </summary>
    public class OperationInfoDisplayer : IOperationInfoDisplayer
    {
        private readonly IInstallationDetailsLogger _installationDetailsLogger;

        public OperationInfoDisplayer(IInstallationDetailsLogger installationDetailsLogger)
        {
            _installationDetailsLogger = installationDetailsLogger ?? throw new ArgumentNullException(nameof(installationDetailsLogger));
        }

        public void DisplayUiOperationInfo(DriverOperation driverOperation)
        {
            _installationDetailsLogger.Log("{0}", driverOperation.OperationUiDescription);
        }

        /// <summary>
        /// A reverse operation is shown like any other; the reverse executor announces the
        /// reverting status.
        /// </summary>
        public void DisplayUiReverseOperationInfo(DriverOperation driverOperation) => DisplayUiOperationInfo(driverOperation);
    }
}
