/*
 * Uninstalls driver .inf files as one operation. RunAsync validates the bundles and group, keeps
 * one entry per inf file via InfFileEqualityComparer, and passes them to UninstallInfFilesAsync.
 * That method calls NewDevApi.UninstallDriver for each file in turn, rescans hardware, and
 * collects each outcome in an InfOperationsSummary. The summary supplies the combined result,
 * reboot type, last fatal error code and log message of the returned driver result.
 */
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Models.InfFileApiModels;
using Installer.Core.Models.Results;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.LoggingServices;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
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
    public class UninstallInfOperation : InfOperation
    {
        #region Members
        /// <summary>
        /// Resolved from the Autofac container during construction; the container must be
        /// configured first.
        /// </summary>
        private readonly IInstallationDetailsLogger _installationDetailsLogger = ContainerConfig.Container.Resolve<IInstallationDetailsLogger>();

        #endregion

        #region Constructors

        public UninstallInfOperation(ICollection<DriverDataBundle> infOperationsFiles, OperationsGroup group)
            : base(infOperationsFiles, group) { }

        #endregion

        #region Properties

        public override string OperationUiDescription => Lang.OperationExecutor_UninstallInfDescription;

        public override string OperationLoggerDescription => "Uninstalls the driver .inf files.";

        #endregion

        #region Methods

        /// <summary>
        /// Uninstalls all distinct .inf files of the operation.
        /// </summary>
        /// <returns>Returns IOperationResult instance that contains informations about operation result.</returns>
        public override async Task<IOperationResult> RunAsync()
        {
            try
            {
                if (InfOperationFiles == null)
                    throw new InvalidOperationException("InfOperationFiles are not set.");

                if (RelatedGroup == null)
                    throw new InvalidOperationException("RelatedGroup is not set.");

                // Bundles sharing an inf file collapse to one entry, so each file is uninstalled
                // once.
                var distinctInfFiles = InfOperationFiles.Select(f => f.InfFile).Distinct(new InfFileEqualityComparer()).ToList();
                var result = await UninstallInfFilesAsync(distinctInfFiles).ConfigureAwait(false);
                
                // Reached only when every file was processed without an exception.
                OperationHasBeenExecuted = true;
                return result;
            }
            catch (Exception ex)
            {
                // All exceptions, including the two validation errors and a null inf file, are
                // rethrown as DriverOperationException wrapping the original.
                throw new DriverOperationException($"Problem with uninstallation of the INF file operation. Reason: {ex.Message}.", ex);
            }
        }

        private static string CreateSummaryLogMsg(InfOperationsSummary infOperationInfo)
        {
            // Tests AllOperationsSucceeded directly and returns the success message first, the
            // mirror of the check in InstallInfOperation.
            if (infOperationInfo.AllOperationsSucceeded)
                return "Uninstallation was successful.";

            // Win32Exception supplies the system message for the last fatal error code; without
            // one, the text says "Unknown error".
            return infOperationInfo.LastErrorCodeOnFatalFailure != null
                ? $"Something went wrong during driver uninstallation. Details: {new Win32Exception(infOperationInfo.LastErrorCodeOnFatalFailure.Value).Message}."
                : "Something went wrong during driver uninstallation. Details: Unknown error.";
        }

        private async Task<IOperationResult> UninstallInfFilesAsync(ICollection<IInfFile> infFiles)
        {
            // There is no empty-list check here, unlike installation; an empty list yields a
            // summary with no results.
            var operationStatus = new InfOperationsSummary(infFiles.Count);
            foreach (var inf in infFiles)
            {
                NotifyAboutInfFilesUninstallationProgress(inf);
                // The native uninstall runs on the thread pool and is awaited before the next file
                // starts, so files are handled one at a time in list order.
                var driverResult = await Task.Run(() => NewDevApi.UninstallDriver(inf.InfFilePath)).ConfigureAwait(false);
                operationStatus.OperationsResults.Add((inf, driverResult));
                // Rescans after every file, whether or not the uninstall succeeded.
                CfgMgr32Api.ScanForHardwareChanges();
                ReactOnOperationResultForMultipleInfsUninstall(inf, driverResult);
            }
            
            // GetValueOrDefault turns a missing combined result or reboot type into the enum
            // default.
            return ResultHelpers.GetDriverResult(
                finalResult: operationStatus.SummaryOperationResult.GetValueOrDefault(),
                rebootType: operationStatus.SummaryRebootType.GetValueOrDefault(),
                errorCodeOnFatalFailure: operationStatus.LastErrorCodeOnFatalFailure,
                messageToLog: CreateSummaryLogMsg(operationStatus));
        }

        private void NotifyAboutInfFilesUninstallationProgress(IInfFile installedInfFile)
        {
            if (installedInfFile is null)
                throw new ArgumentNullException(nameof(installedInfFile));

            // Writes the technical log line first, then the localized entry built from the Lang
            // format and the file path.
            Logger.Message($"Uninstalling \"{installedInfFile.InfFilePath}\".");
            _installationDetailsLogger.Log(Lang.DriverUninstall_UninstallSpecificInfFileMessage, installedInfFile.InfFilePath);
        }

        #region Uninstallation messages loggers

        /// <summary>
        /// Unlike install, every non-Success result, not only FatalFailure, is logged as a failure.
        /// </summary>
        private void ReactOnOperationResultForMultipleInfsUninstall(IInfFile infFile, DriverResult result)
        {
            if (result.OperationResult == OperationResult.Success)
            {
                Logger.Message($"Successful uninstallation of \"{infFile.InfFilePath}\".");
                _installationDetailsLogger.Log(Lang.DriverUninstall_UninstallationResultSuccessMessage, infFile.InfFilePath);
            }
            else
            {
                Logger.Error($"Problems with uninstallation of \"{infFile.InfFilePath}\".");
                _installationDetailsLogger.Log(Lang.DriverUninstall_UninstallationResultFailMessage, infFile.InfFilePath);
            }
        }

        #endregion

        #endregion
    }
}
