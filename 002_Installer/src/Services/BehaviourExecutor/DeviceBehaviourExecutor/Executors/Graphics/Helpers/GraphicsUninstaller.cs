/*
 * Uninstalls a set of graphics drivers by passing them, with the graphics uninstall definer, to
 * the operation executor, and then asks Windows to rescan for hardware changes. Observers hear the
 * uninstalling status before any operation runs. The null check sits inside the try, so a null
 * list is caught by the general handler and comes back as a FatalFailure driver result, not an
 * exception. Only cancellation leaves the method as an exception.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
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
    /// <summary>
    /// Removes graphics drivers through the operation executor, using the graphics uninstall
    /// definitions. An empty list succeeds without touching devices, since an update may have no
    /// old driver to remove.
    /// </summary>
    public class GraphicsUninstaller : IGraphicsUninstaller
    {
        private readonly IInstallationStatusInformer _installationStatusInformer;
        private readonly IGfxUninstallOperationDefiner _gfxUninstallOperationDefiner;
        private readonly IOperationExecutor _operationExecutor;

        public GraphicsUninstaller(
            IInstallationStatusInformer installationStatusInformer,
            IGfxUninstallOperationDefiner gfxUninstallOperationDefiner,
            IOperationExecutor operationExecutor)
        {
            _installationStatusInformer = installationStatusInformer ?? throw new ArgumentNullException(nameof(installationStatusInformer));
            _gfxUninstallOperationDefiner = gfxUninstallOperationDefiner ?? throw new ArgumentNullException(nameof(gfxUninstallOperationDefiner));
            _operationExecutor = operationExecutor ?? throw new ArgumentNullException(nameof(operationExecutor));
        }

        public async Task<IOperationResult> UninstallDriversAsync(ICollection<DriverDataBundle> driversToUninstall, CancellationToken cancellationToken)
        {
            try
            {
                if (driversToUninstall == null)
                    throw new ArgumentNullException(nameof(driversToUninstall));
                // An empty collection returns before the status notification, the executor call
                // and the hardware rescan, so observers see no uninstalling status.
                if (driversToUninstall.Count == 0)
                    return ResultHelpers.GeneralSuccessfulResult;

                _installationStatusInformer.NotifyObservers(InstallationStatus.UninstallingGraphicsDriver);

                // Not verified afterwards: several cleanup steps ignore errors or keep folders that
                // are not empty.
                var executionInfo = new InstallerExecutionInfo
                {
                    DriverOperationType = DriverOperationType.Uninstallation,
                    DriverOperationData = driversToUninstall,
                    OperationsDefinition = _gfxUninstallOperationDefiner,
                    VerifyOperationsAfterExecution = false
                };

                // The executor's result is returned unchanged. On a fatal result the executor has
                // already reversed its own steps, so nothing more is undone here.
                var operationResult = await _operationExecutor.ExecuteOperationsAsync(executionInfo, cancellationToken).ConfigureAwait(false);
                // The rescan runs whether the executor returned success, a non-fatal failure or a
                // fatal one. It does not run when the executor throws, because the exception goes
                // straight to the catch blocks.
                CfgMgr32Api.ScanForHardwareChanges();

                return operationResult;
            }
            catch (OperationCanceledException)
            {
                Logger.Warning("Operation has been canceled while uninstalling graphics drivers.");
                // Rethrown so the caller sees the cancel. When the cancel comes from the executor,
                // the executor has already passed its stack to the reverse executor before
                // rethrowing.
                throw;
            }
            catch (Exception e)
            {
                // Any other exception, including the null-argument one thrown above, is logged
                // here and becomes the FatalFailure, NoReboot result below.
                Logger.Exception(e);
            }

            return ResultHelpers.GetDriverResult(OperationResult.FatalFailure, RebootType.NoReboot);
        }
    }
}
