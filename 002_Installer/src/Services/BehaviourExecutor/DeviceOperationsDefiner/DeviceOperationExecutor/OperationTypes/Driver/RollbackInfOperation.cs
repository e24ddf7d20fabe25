/*
 * Rolls back the drivers of the devices named in the operation's bundles. RunAsync validates the
 * bundles and group, reduces them to distinct devices, and hands them to RollbackDevicesAsync.
 * That method calls NewDevApi.Rollback for each device in turn, rescans hardware, and records the
 * result in a DeviceOperationsSummary. The summary's combined result, reboot type, last fatal
 * error code and a log message form the returned driver result. InstallInfOperation creates this
 * operation as its reverse step, passing its own bundles and group.
 */
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.LoggingServices;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Utilities;
using Installer.Core.Utilities.Logging;
using Installer.Core.WindowsApi.CfgMgr32Api;
using Installer.Core.WindowsApi.NewDevApi;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationGroups;
using Autofac;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.Driver
{
    public class RollbackInfOperation : InfOperation
    {
        #region Members
        /// <summary>
        /// Resolved from the Autofac container at construction time, so the container must already
        /// be built.
        /// </summary>
        private readonly IInstallationDetailsLogger _installationDetailsLogger = ContainerConfig.Container.Resolve<IInstallationDetailsLogger>();

        #endregion

        #region Constructors

        public RollbackInfOperation(ICollection<DriverDataBundle> infOperationsFiles, OperationsGroup group)
            : base(infOperationsFiles, group) { }

        #endregion

        #region Properties

        public override string OperationUiDescription => Lang.OperationExecutor_RollbackInfDescription;

        public override string OperationLoggerDescription => "Rollback driver .INF files.";

        #endregion

        #region Methods

        /// <summary>
        /// Tries to rollback driver versions for all devices that are specified on list of operation files.
        /// </summary>
        /// <returns>IOperationResult instance that contains informations about operation result.</returns>
        public override async Task<IOperationResult> RunAsync()
        {
            try
            {
                if (InfOperationFiles == null)
                    throw new InvalidOperationException("InfOperationFiles are not set.");

                if (RelatedGroup == null)
                    throw new InvalidOperationException("RelatedGroup is not set.");

                // Distinct uses IDevice's default equality rather than a custom comparer, as the
                // inf-file operations do; whether two bundles naming the same hardware count as
                // one device depends on how IDevice implements equality.
                var result = await RollbackDevicesAsync(InfOperationFiles
                    .Select(f => f.Device)
                    .Distinct()
                    .ToList())
                    .ConfigureAwait(false);
                
                // Marked only after every device has been processed without an exception.
                OperationHasBeenExecuted = true;
                return result;
            }
            catch (Exception ex)
            {
                // Validation errors, a null device and any exception from the native calls all
                // surface as DriverOperationException, with the original as the inner exception.
                throw new DriverOperationException($"Unknown problem with rollback of the devices. Reason: {ex.Message}.", ex);
            }
        }

        private static string CreateSummaryLogMsg(DeviceOperationsSummary deviceOperationsSummary)
        {
            if (deviceOperationsSummary.AllOperationsSucceeded == false)
            {
                // Win32Exception converts the stored error code into the system's message text.
                return deviceOperationsSummary.LastErrorCodeOnFatalFailure != null
                    ? $"Something went wrong during device rollback. Details: {new Win32Exception(deviceOperationsSummary.LastErrorCodeOnFatalFailure.Value).Message}."
                    : "Something went wrong during device rollback. Details: Unknown error.";
            }

            return "Device rollback was successful.";
        }

        private async Task<IOperationResult> RollbackDevicesAsync(ICollection<IDevice> devices)
        {
            // Unlike the install path, an empty device list is not rejected; the result then
            // depends on what the summary reports with no entries.
            var summaryInfo = new DeviceOperationsSummary(devices.Count);
            foreach (var dev in devices)
            {
                NotifyAboutDeviceProgress(dev);
                // Each rollback runs on the thread pool and is awaited before the next device
                // starts, keeping devices in list order.
                var currDevOperResult = await Task.Run(() => NewDevApi.Rollback(dev)).ConfigureAwait(false);

                summaryInfo.OperationsResults.Add((dev, currDevOperResult));
                // Rescans after every device, regardless of its outcome.
                CfgMgr32Api.ScanForHardwareChanges();
                ReactOnOperationResultForMultipleDevicesRollback(dev, currDevOperResult);
            }

            // GetValueOrDefault turns missing summary values into the enum defaults; the last
            // fatal error code stays nullable and also feeds the message.
            return ResultHelpers.GetDriverResult(
                finalResult: summaryInfo.SummaryOperationResult.GetValueOrDefault(), 
                rebootType: summaryInfo.SummaryRebootType.GetValueOrDefault(), 
                errorCodeOnFatalFailure: summaryInfo.LastErrorCodeOnFatalFailure, 
                messageToLog: CreateSummaryLogMsg(summaryInfo));
        }

        private void NotifyAboutDeviceProgress(IDevice device)
        {
            if (device is null)
                throw new ArgumentNullException(nameof(device));

            // A missing display name or instance path is written as the text NULL, so the log line
            // still shows which field was absent.
            Logger.Message($"Rolling back \"{device.DisplayName ?? "NULL"}\"." +
                           $"Device instance path = \"{device.DeviceInstancePath ?? "NULL"}\".");

            _installationDetailsLogger.Log(Lang.DriverRollback_RollbackSpecificDeviceMessage, device.DisplayName ?? "NULL", device.DeviceInstancePath ?? "NULL");
        }

        #region Installation messages loggers

        /// <summary>
        /// Results other than Success or FatalFailure are neither logged nor reported here.
        /// </summary>
        private void ReactOnOperationResultForMultipleDevicesRollback(IDevice device, DriverResult result)
        {
            if (result.OperationResult == OperationResult.Success)
            {
                Logger.Message($"Successful rollback of device: \"{device.DisplayName ?? "NULL"}\".");
                _installationDetailsLogger.Log(Lang.DriverRollback_RollbackResultSuccessMessage, device.DisplayName ?? "NULL");
            }
            else if (result.OperationResult == OperationResult.FatalFailure)
            {
                Logger.Error($"Problems with rollback of device: \"{device.DisplayName ?? "NULL"}\".");
                _installationDetailsLogger.Log(Lang.DriverRollback_RollbackResultFailMessage, device.DisplayName ?? "NULL");
            }
        }

        #endregion

        #endregion
    }
}
