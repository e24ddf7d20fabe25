/*
 * Installs driver .inf files as one reversible operation. RunAsync checks that the bundles and
 * group are set, drops duplicate inf files with InfFileEqualityComparer, and passes the rest to
 * InstallInfFilesAsync. That method installs them one after another through NewDevApi, rescans
 * hardware after each, and collects every result in an InfOperationsSummary that becomes the final
 * driver result. Progress and per-file outcomes go to both the technical Logger and the localized
 * installation details log. GetReverseOperations supplies a RollbackInfOperation over the same
 * bundles and group.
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
    public class InstallInfOperation : InfOperation, IReversibleOperationOnFailure
    {
        #region Members
        /// <summary>
        /// Resolved from the Autofac container when the object is constructed, so the container
        /// must be configured before any InstallInfOperation is created.
        /// </summary>
        private readonly IInstallationDetailsLogger _installationDetailsLogger = ContainerConfig.Container.Resolve<IInstallationDetailsLogger>();

        #endregion

        #region Constructors

        public InstallInfOperation(ICollection<DriverDataBundle> infOperationsFiles, OperationsGroup group)
            : base(infOperationsFiles, group) { }

        #endregion

        #region Properties

        public override string OperationUiDescription => Lang.OperationExecutor_InstallInfDescription;

        public override string OperationLoggerDescription => "Installs the driver .inf files.";

        #endregion

        #region Methods

        /// <summary>
        /// Installs all distinct .inf files of the operation.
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

                // Several bundles can point at the same inf file; deduplicating here means each
                // file is installed once, so three bundles sharing two inf files yield two
                // installs.
                var distinctInfFiles = InfOperationFiles.Select(f => f.InfFile).Distinct(new InfFileEqualityComparer()).ToList();
                var result = await InstallInfFilesAsync(distinctInfFiles).ConfigureAwait(false);

                // Set only after InstallInfFilesAsync returns; any exception skips it.
                OperationHasBeenExecuted = true;
                return result;
            }
            catch (Exception ex)
            {
                // Every failure, including the validation errors above, an empty file list and a
                // null inf file, leaves as a DriverOperationException carrying the original as its
                // inner exception.
                throw new DriverOperationException($"Unknown problem with installation of the INF file operation. Reason: {ex.Message}.", ex);
            }
        }

        /// <summary>
        /// Returns one RollbackInfOperation sharing this operation's bundle collection and group;
        /// the rollback works on the distinct devices of those bundles rather than on inf files.
        /// Unlike RunAsync, this method throws its validation errors unwrapped.
        /// </summary>
        public IList<DriverOperation> GetReverseOperations()
        {
            if (InfOperationFiles == null)
                throw new InvalidOperationException("InfOperationFiles are not set.");

            if (RelatedGroup == null)
                throw new InvalidOperationException("RelatedGroup is not set.");

            return new List<DriverOperation>()
            {
                new RollbackInfOperation(InfOperationFiles, RelatedGroup)
            };
        }

        private static string CreateSummaryLogMsg(InfOperationsSummary infOperationInfo)
        {
            if (infOperationInfo.AllOperationsSucceeded == false)
            {
                // Win32Exception turns the stored error code into the system's message text;
                // without a code, the message falls back to "Unknown error".
                return infOperationInfo.LastErrorCodeOnFatalFailure != null
                    ? $"Something went wrong during driver installation. Details: {new Win32Exception(infOperationInfo.LastErrorCodeOnFatalFailure.Value).Message}."
                    : "Something went wrong during driver installation. Details: Unknown error.";
            }

            return "Installation was successful.";
        }

        private async Task<IOperationResult> InstallInfFilesAsync(ICollection<IInfFile> infFiles)
        {
            // An empty list is rejected here, before a summary is created for it.
            if (infFiles.Count == 0)
                throw new InvalidOperationException("Cannot start InstallInfFilesAsync. No INF files to install.");

            var operationStatus = new InfOperationsSummary(infFiles.Count);
            foreach (var inf in infFiles)
            {
                NotifyAboutInfFilesInstallationProgress(inf);
                // The native install call runs on the thread pool and is awaited before the next
                // file starts, so files are installed one at a time in list order.
                var driverResult = await Task.Run(() => NewDevApi.InstallDriver(inf.InfFilePath)).ConfigureAwait(false);
                operationStatus.OperationsResults.Add((inf, driverResult));
                // Rescans after every file, whatever its result, before the next one is processed.
                CfgMgr32Api.ScanForHardwareChanges();
                ReactOnOperationResultForMultipleInfsInstall(inf, driverResult);
            }
           
            // GetValueOrDefault yields the enum's default value if the summary has no combined
            // result or reboot type; the error code is passed on as nullable.
            return ResultHelpers.GetDriverResult(
                finalResult: operationStatus.SummaryOperationResult.GetValueOrDefault(), 
                rebootType: operationStatus.SummaryRebootType.GetValueOrDefault(), 
                errorCodeOnFatalFailure: operationStatus.LastErrorCodeOnFatalFailure, 
                messageToLog: CreateSummaryLogMsg(operationStatus));
        }

        private void NotifyAboutInfFilesInstallationProgress(IInfFile installedInfFile)
        {
            if (installedInfFile is null)
                throw new ArgumentNullException(nameof(installedInfFile));

            Logger.Message($"Installing \"{installedInfFile.InfFilePath}\".");
            _installationDetailsLogger.Log(Lang.DriverInstall_InstallSpecificInfFileMessage, installedInfFile.InfFilePath);
        }

        #region Installation messages loggers

        /// <summary>
        /// Results other than Success or FatalFailure are neither logged nor reported here.
        /// </summary>
        private void ReactOnOperationResultForMultipleInfsInstall(IInfFile infFile, DriverResult result)
        {
            if (result.OperationResult == OperationResult.Success)
            {
                Logger.Message($"Successful installation of \"{infFile.InfFilePath}\".");
                _installationDetailsLogger.Log(Lang.DriverInstall_InstallationResultSuccessMessage, infFile.InfFilePath);
            }
            else if (result.OperationResult == OperationResult.FatalFailure)
            {
                Logger.Error($"Problems with installation of \"{infFile.InfFilePath}\".");
                _installationDetailsLogger.Log(Lang.DriverInstall_InstallationResultFailMessage, infFile.InfFilePath);
            }
        }
        #endregion
        #endregion
    }
}
