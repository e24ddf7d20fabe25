/*
 * Deletes one file after copying it to a backup under the temporary folder, so the deletion can be
 * undone. RunAsync treats an already missing file as success without making a backup; otherwise
 * the backup must succeed before the delete runs, and any exception becomes a failure result.
 * GetReverseOperations restores from that backup, and RemoveBackups discards it once it is no
 * longer needed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.ResourcesManagers.Helpers.TemporaryFolderManager;
using Installer.Core.Utilities;
using Installer.Core.Utilities.Logging;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.FileSystem.Folder;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.FileSystem.File
{
    public class DeleteFileOperation : FileOperation, IReversibleOperationWhichCreatesBackup,
        IReversibleOperationOnFailure, IVerifiableOperation
    {
        private readonly ITempFolderManager _tempFolderManager;
        /// <summary>
        /// Stays null until a backup succeeds, and decides whether any reverse operations exist.
        /// </summary>
        private FileInfo? _backupFile;

        public DeleteFileOperation(ITempFolderManager tempFolderManager, string destinationPath) : base(destinationPath)
        {
            _tempFolderManager = tempFolderManager;
        }

        public override string OperationUiDescription => string.Format(CultureInfo.InvariantCulture,
            Lang.OperationExecutor_DeleteFileDescription,
            DestinationPath);

        public override string OperationLoggerDescription => $"Delete \"{DestinationPath}\" file";

        private FileInfo DeletedFile => new(DestinationPath);

        public override async Task<IOperationResult> RunAsync()
        {
            // With nothing to delete, success is returned, but OperationHasBeenExecuted stays
            // unset and no backup exists.
            if (!DeletedFile.Exists)
            {
                return ResultHelpers.GetGeneralResult(OperationResult.Success, RebootType, LoggerMessageOnSuccess);
            }

            try
            {
                // If the backup throws, the delete never runs and the catch below reports the
                // failure, leaving the file in place.
                CreateBackupOfDeletedFile();
                await Task.Run(() => { DeletedFile.Delete(); }).ConfigureAwait(false);
                OperationHasBeenExecuted = true;
                return ResultHelpers.GetGeneralResult(OperationResult.Success, RebootType, LoggerMessageOnSuccess);
            }
            catch (Exception deleteException)
            {
                var operationResult = StopOnErrors ? OperationResult.FatalFailure : OperationResult.FailureButContinue;
                var operationMessage = $"Problem with deleting the {DeletedFile.FullName} file. " +
                                       $"Reason: {deleteException.Message}.";

                return ResultHelpers.GetGeneralResult(operationResult, RebootType.NoReboot, operationMessage);
            }
        }

        public void VerifyOperationResults()
        {
            // Unlike the copy and decompress checks, this throws regardless of the StopOnErrors
            // setting.
            if (System.IO.File.Exists(DestinationPath))
                throw new DriverOperationException(
                    $"The {DestinationPath} file still exists (it should be deleted).");
        }

        public IList<DriverOperation> GetReverseOperations()
        {
            // Restores the backup to the original path first, then adds a folder operation on the
            // file's parent directory.
            return _backupFile == null
                ? new List<DriverOperation>()
                : new List<DriverOperation>
                {
                    new CopyFileIfNewerOperation(_tempFolderManager, _backupFile.FullName, DeletedFile.FullName),
                    new DeleteFolderOperation(_tempFolderManager, DeletedFile.DirectoryName!, false)
                };
        }

        public void RemoveBackups()
        {
            if (_backupFile == null || !_backupFile.Exists)
                return;

            _backupFile.Delete();
        }

        private void CreateBackupOfDeletedFile()
        {
            try
            {
                // This is a relative sub-directory passed to the temp folder manager, which
                // decides where it resolves.
                const string appDataRelativeBackupDirPath = @"SmartInstallerTestData\InstallationRevertBackup";
                _backupFile =
                    _tempFolderManager.CopyFileToTempSubDirectory(DeletedFile, appDataRelativeBackupDirPath);
            }
            catch (Exception backupException)
            {
                Logger.Warning($"Problem with creating a backup of the '{DestinationPath}' file. " +
                               $"Reason: {backupException.Message}");
                // Rethrown so that RunAsync's catch turns it into a failure result.
                throw;
            }
        }
    }
}
