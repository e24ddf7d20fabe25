/*
 * Deletes a named Windows service as one step of a device operation and turns the outcome into an
 * operation result. The status checker and remover are field initializers resolved from the global
 * Autofac container, so ContainerConfig.Container must be set up before an instance is created. An
 * absent service is left alone and still yields Success. Any exception from the check or the
 * delete is caught and becomes a failure whose severity follows the inherited IgnoreErrors switch.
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
    /// Removes a Windows service that exists. A missing service counts as a pass.
    /// </summary>
    public class RemoveServiceOperation : ServiceOperation
    {
        private readonly IServiceStatusChecker _serviceStatusChecker = ContainerConfig.Container.Resolve<IServiceStatusChecker>();
        private readonly IServiceRemover _serviceRemover = ContainerConfig.Container.Resolve<IServiceRemover>();

        public RemoveServiceOperation(string serviceName) : base(serviceName)
        {
        }

        public override string OperationUiDescription =>
            string.Format(CultureInfo.InvariantCulture, Lang.OperationExecutor_RemoveServiceDescription, ServiceName);

        public override string OperationLoggerDescription => $"Remove the \"{ServiceName}\" service";

        public override async Task<IOperationResult> RunAsync()
        {
            try
            {
                // Only an existing service is deleted, so OperationHasBeenExecuted stays false
                // when there was nothing to remove.
                if (_serviceStatusChecker.ServiceExists(ServiceName))
                {
                    await _serviceRemover.DeleteServiceAsync(ServiceName).ConfigureAwait(false);
                    OperationHasBeenExecuted = true;
                }

                return ResultHelpers.GetGeneralResult(OperationResult.Success, RebootType.NoReboot, LoggerMessageOnSuccess);
            }
            catch (Exception e)
            {
                var message = $"Problem with removing the {ServiceName} service. Reason: {e.Message}.";
                // StopOnErrors is the negation of IgnoreErrors: the failure is fatal by default
                // and lets the run continue only when errors are ignored; no reboot is requested
                // either way.
                return ResultHelpers.GetGeneralResult(StopOnErrors ? OperationResult.FatalFailure : OperationResult.FailureButContinue, RebootType.NoReboot, message);
            }
        }
    }
}
