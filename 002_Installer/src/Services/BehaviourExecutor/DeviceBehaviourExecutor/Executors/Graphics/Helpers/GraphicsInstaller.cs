/*
 * Installs the given graphics drivers through the shared operation executor, using the graphics
 * install definer as the source of operations and asking for verification afterwards. Observers
 * are told an install has started before any work runs. WPF is switched to software rendering for
 * the duration of the run. After a successful run, a hardware rescan is requested and the
 * executor's result is returned. A cancellation is rethrown after the render mode is restored. Any
 * other failure, including bad input, is logged and turned into a general FatalFailure result.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Interop;
using System.Windows.Media;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Services.InstallationStatusInformer;
using Installer.Core.Utilities;
using Installer.Core.Utilities.Logging;
using Installer.Core.WindowsApi.CfgMgr32Api;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Executors.OperationExecutors;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DisplayDevicesDefinition;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.Executors.Graphics.Helpers
{
    public class GraphicsInstaller : IGraphicsInstaller
    {
        private readonly IInstallationStatusInformer _installationStatusInformer;
        private readonly IGfxInstallOperationDefiner _gfxInstallOperationDefiner;
        private readonly IOperationExecutor _operationExecutor;

        public GraphicsInstaller(IInstallationStatusInformer installationStatusInformer, IGfxInstallOperationDefiner gfxInstallOperationDefiner, IOperationExecutor operationExecutor)
        {
            // Each dependency is checked here, so InstallAsync can use them without null checks.
            _installationStatusInformer = installationStatusInformer ?? throw new ArgumentNullException(nameof(installationStatusInformer));
            _gfxInstallOperationDefiner = gfxInstallOperationDefiner ?? throw new ArgumentNullException(nameof(gfxInstallOperationDefiner));
            _operationExecutor = operationExecutor ?? throw new ArgumentNullException(nameof(operationExecutor));
        }

        public async Task<IOperationResult> InstallAsync(ICollection<DriverDataBundle> driversToInstall, CancellationToken cancellationToken)
        {
            try
            {
                // This throw is inside the try, so the general catch below turns a null list into
                // a FatalFailure result rather than an exception for the caller.
                if (driversToInstall == null)
                {
                    throw new ArgumentNullException(nameof(driversToInstall));
                }

                // An empty list counts as an error. The outer catch turns it into a general FatalFailure
                // result instead of throwing.
                if (driversToInstall.Count == 0)
                {
                    throw new InvalidOperationException("Cannot install graphics driver(Update). driversToInstall is empty.");
                }

                // Observers are notified only after both input checks pass, so an invalid call
                // sends no status.
                _installationStatusInformer.NotifyObservers(InstallationStatus.InstallingNewGraphicsDriver);

                var executionInfo = new InstallerExecutionInfo
                {
                    DriverOperationType = DriverOperationType.Installation,
                    DriverOperationData = driversToInstall,
                    OperationsDefinition = _gfxInstallOperationDefiner,
                    VerifyOperationsAfterExecution = true
                };

                // WPF rendering runs in software for this process while display drivers change. If
                // ExecuteOperationsAsync throws, the catches below restore the default.
                RenderOptions.ProcessRenderMode = RenderMode.SoftwareOnly;
                var result = await _operationExecutor.ExecuteOperationsAsync(executionInfo, cancellationToken).ConfigureAwait(false);
                RenderOptions.ProcessRenderMode = RenderMode.Default;

                // The rescan runs only when the executor returned normally. Both catch paths skip
                // it.
                CfgMgr32Api.ScanForHardwareChanges();
                return result;
            }
            catch (OperationCanceledException)
            {
                RenderOptions.ProcessRenderMode = RenderMode.Default;
                Logger.Warning("Operation has been canceled while installing graphics drivers.");
                // The render mode has already been reset above, so cancellation leaves the process
                // in the default mode before the exception reaches the caller.
                throw;
            }
            catch (Exception ex)
            {
                RenderOptions.ProcessRenderMode = RenderMode.Default;
                Logger.Exception(ex);
                return ResultHelpers.GetGeneralResult(OperationResult.FatalFailure);
            }
        }
    }
}
