/*
 * Deletes a folder recursively after first copying it to a temporary backup, so the delete can be
 * undone. RunAsync treats a missing folder as success. Otherwise it deletes, unless the folder
 * holds entries and deleteFolderIfNotEmpty is false. DeleteFolderAsync makes the backup before
 * calling Directory.Delete and keeps the backup's location in _directoryBackup.
 * GetReverseOperations turns that backup into a copy back into the parent folder, and
 * RemoveBackups deletes the backup once it is no longer needed.
 */
namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.FileSystem.Folder
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using Core.Services.ResourcesManagers.Helpers.TemporaryFolderManager;
    using Core.Utilities.Logging;
    using Installer.Core.Models.Enums;
    using Installer.Core.Models.Results;
    using Installer.Core.Resources.Languages;
    using Installer.Core.Utilities;

    public class DeleteFolderOperation : FolderOperation,
        IReversibleOperationWhichCreatesBackup,
        IReversibleOperationOnFailure,
        IVerifiableOperation
    {
        private readonly ITempFolderManager _tempFolderManager;
        private readonly bool _deleteFolderIfNotEmpty;
        /// <summary>
        /// Stays null until a backup succeeds; null means there is nothing to restore or remove.
        /// </summary>
        private DirectoryInfo _directoryBackup;

        public DeleteFolderOperation(ITempFolderManager tempFolderManager, string destinationPath, bool deleteFolderIfNotEmpty = true) : base(destinationPath)
        {
            this._tempFolderManager = tempFolderManager;
            this._deleteFolderIfNotEmpty = deleteFolderIfNotEmpty;
        }

        public override string OperationUiDescription =>
            string.Format(
                CultureInfo.InvariantCulture,
                Lang.OperationExecutor_DeleteFolderDescription,
                this.DestinationPath);

        public override string OperationLoggerDescription => $"Delete \"{this.DestinationPath}\" folder";

        private DirectoryInfo FolderToDelete => new DirectoryInfo(this.DestinationPath);

        public override async Task<IOperationResult> RunAsync()
        {
            // A missing folder returns success without making a backup, so GetReverseOperations
            // later returns an empty list.
            if (this.FolderToDelete.Exists == false)
            {
                return ResultHelpers.GetGeneralResult(Installer.Core.Models.Enums.OperationResult.Success, this.RebootType, DriverOperation.LoggerMessageOnSuccess);
            }

            try
            {
                // A non-empty folder with deleteFolderIfNotEmpty false is left in place, yet the
                // step still reports a pass.
                if (this.DestinationFolderIsEmpty() || this._deleteFolderIfNotEmpty)
                {
                    await this.DeleteFolderAsync()
                        .ConfigureAwait(false);
                    this.OperationHasBeenExecuted = true;
                }

                return ResultHelpers.GetGeneralResult(Installer.Core.Models.Enums.OperationResult.Success, this.RebootType, DriverOperation.LoggerMessageOnSuccess);
            }
            catch (Exception e)
            {
                var message = $"Problem with deleting the '{this.FolderToDelete.FullName}' folder. Reason: {e.Message}.";
                return ResultHelpers.GetGeneralResult(this.StopOnErrors ? Installer.Core.Models.Enums.OperationResult.FatalFailure : Installer.Core.Models.Enums.OperationResult.FailureButContinue, RebootType.NoReboot, message);
            }
        }

        public void VerifyOperationResults()
        {
            this.FolderToDelete.Refresh();
            // Unlike the copy operations, this check ignores IgnoreErrors. A non-empty folder kept
            // because deleteFolderIfNotEmpty is false also fails it.
            if (this.FolderToDelete.Exists)
            {
                throw new DriverOperationException($"The {this.DestinationPath} folder still exists (it should be deleted).");
            }
        }

        public IList<DriverOperation> GetReverseOperations()
        {
            var list = new List<DriverOperation>();
            // The backup is copied into the parent of the deleted path, for example into C:\A when
            // C:\A\B was deleted. A path with no parent, such as a drive root, gets no reverse
            // operation.
            if (this._directoryBackup != null && this.FolderToDelete.Parent != null)
            {
                list.Add(new CopyFolderIfNewerOperation(this._tempFolderManager, this._directoryBackup.FullName, this.FolderToDelete.Parent.FullName));
            }

            return list;
        }

        public void RemoveBackups()
        {
            // Nothing to do when no backup was made or the backup is already gone.
            if (this._directoryBackup == null || this._directoryBackup.Exists == false)
            {
                return;
            }

            try
            {
                // Deletes the backup recursively. A failure is only logged, so cleanup does not
                // turn into an operation failure.
                Directory.Delete(this._directoryBackup.FullName, true);
            }
            catch (Exception e)
            {
                Logger.Warning($"Problem with deleting the {this.DestinationPath} backup folder. Reason: {e.Message}.");
            }
        }

        private async Task DeleteFolderAsync()
        {
            try
            {
                // The backup comes first. If it fails, the exception propagates and
                // Directory.Delete is not reached, so the folder is deleted only after a backup
                // exists.
                await this.CreateBackupOfDeletedFolderAsync()
                    .ConfigureAwait(false);
                await Task.Run(
                        () =>
                        {
                            // If this delete fails after the backup succeeded, _directoryBackup is
                            // still set. GetReverseOperations then returns the copy-back even
                            // though OperationHasBeenExecuted stays false.
                            Directory.Delete(this.DestinationPath, true);
                        })
                    .ConfigureAwait(false);
            }
            catch (Exception e)
            {
                // RunAsync turns this into FailureButContinue when errors are ignored.
                throw new DriverOperationException(
                    $"Problem with deleting the {this.DestinationPath} folder. Reason: {e.Message}.",
                    e);
            }
        }

        private bool DestinationFolderIsEmpty()
        {
            // Any() stops at the first file or subfolder, so the full listing is not read.
            return this.FolderToDelete.EnumerateFileSystemInfos().Any() == false;
        }

        private async Task CreateBackupOfDeletedFolderAsync()
        {
            try
            {
                // The temp folder manager copies the folder and returns a DirectoryInfo for the
                // copy, which restore and cleanup use later.
                var backupFolder = await this._tempFolderManager
                    .CopyDirectoryToTempSubDirectoryAsync(this.FolderToDelete, "SmartInstallerTestData\\InstallationRevertBackup")
                    .ConfigureAwait(false);
                this._directoryBackup = backupFolder;
            }
            catch (Exception e)
            {
                // Logged here and rethrown, so DeleteFolderAsync wraps the error and skips the
                // delete.
                Logger.Warning($"Problem with creating a backup of the '{this.DestinationPath}' folder. Reason: {e.Message}");
                throw;
            }
        }
    }
}
