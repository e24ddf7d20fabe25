/*
 * Stops a named Windows service as one step of a device operation and reports the outcome as an
 * operation result. Its status checker and stopper are resolved from the global Autofac container
 * while the object is constructed. A missing or already stopped service is skipped and still
 * reports Success. Any exception thrown by the checks or by the stop is caught and turned into a
 * failure result.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using Autofac;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Resources.Languages;
using Installer.Core.Utilities;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Helpers.ServiceHelpers;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.Services
{
    /// <summary>
    /// Stops a Windows service that exists and is not stopped yet. A missing service counts as a
    /// pass.
    /// </summary>
    public class StopServiceOperation : ServiceOperation
    {
        private readonly IServiceStatusChecker _serviceStatusChecker = ContainerConfig.Container.Resolve<IServiceStatusChecker>();
        private readonly IServiceStopper _serviceStopper = ContainerConfig.Container.Resolve<IServiceStopper>();

        public StopServiceOperation(string serviceName) : base(serviceName)
        {
        }

        public override string OperationUiDescription =>
            string.Format(CultureInfo.InvariantCulture, Lang.OperationExecutor_StopServiceDescription, ServiceName);

        public override string OperationLoggerDescription => $"Stop the \"{ServiceName}\" service";

        public override async Task<IOperationResult> RunAsync()
        {
            try
            {
                // The existence test runs first, and && short-circuits, so the stopped-state query
                // is only asked of a service that exists.
                if (_serviceStatusChecker.ServiceExists(ServiceName) && !_serviceStatusChecker.IsServiceStopped(ServiceName))
                {
                    await _serviceStopper.StopServiceAsync(ServiceName).ConfigureAwait(false);
                    // Set only when a stop was actually requested; a skipped service leaves the
                    // flag false.
                    OperationHasBeenExecuted = true;
                }

                return ResultHelpers.GetGeneralResult(OperationResult.Success, RebootType.NoReboot, LoggerMessageOnSuccess);
            }
            catch (Exception e)
            {
                var message = $"Problem with stopping the {ServiceName} service. Reason: {e.Message}.";
                // With IgnoreErrors false the result is FatalFailure; with it true,
                // FailureButContinue lets later operations still run.
                return ResultHelpers.GetGeneralResult(StopOnErrors ? OperationResult.FatalFailure : OperationResult.FailureButContinue, RebootType.NoReboot, message);
            }
        }
    }
}
