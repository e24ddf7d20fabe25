/*
 * Shared flow for copying one source file to a destination, with the actual copy left to derived
 * classes through CopyFileAsync. RunAsync checks the source, runs the copy and turns every outcome
 * into a result instead of letting exceptions escape; StopOnErrors chooses between FatalFailure
 * and FailureButContinue. After a run, VerifyOperationResults checks that the destination exists,
 * and GetReverseOperations supplies a delete of the destination for rollback.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Installer.Core.Extensions;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.ResourcesManagers.Helpers.TemporaryFolderManager;
using Installer.Core.Utilities;
using Installer.Core.Utilities.Logging;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.FileSystem.File
{
    public abstract class CopyFileOperation : FileOperation, IReversibleOperationOnFailure, IReversibleOperationOnUninstall,
        IVerifiableOperation
    {
        private readonly ITempFolderManager _tempFolderManager;
        private readonly string _sourcePath;

        protected CopyFileOperation(ITempFolderManager tempFolderManager, string sourcePath, string destinationPath)
            : base(destinationPath)
        {
            _tempFolderManager = tempFolderManager;
            _sourcePath = sourcePath ?? throw new ArgumentNullException(nameof(sourcePath));
        }

        public bool DisallowToRunAsReverse { get; set; }
        /// <summary>
        /// Each access builds a new FileInfo, so Exists reads the disk at that moment.
        /// </summary>
        protected FileInfo SourceFile => new(_sourcePath);
        protected FileInfo DestinationFile => new(DestinationPath);
        
        protected abstract Task CopyFileAsync();


        public IList<DriverOperation> GetReverseOperations()
        {
            // Always returns exactly one delete of the destination, whether or not the copy ran.
            return new List<DriverOperation>
                {new DeleteFileOperation(_tempFolderManager, DestinationPath!)};
        }

        public override async Task<IOperationResult> RunAsync()
        {
            // A missing source is reported as a result rather than thrown, so a non-stopping
            // operation ends as FailureButContinue and the run goes on.
            if (!SourceFile.Exists)
            {
                var resultOnMissingSourceFile = StopOnErrors ? OperationResult.FatalFailure : OperationResult.FailureButContinue;
                var operationMessageOnMissingSourceFile = $"The '{_sourcePath}' source file doesn't exist.";
                // Failures report NoReboot; only a completed copy reports the operation's own
                // RebootType.
                return ResultHelpers.GetGeneralResult(resultOnMissingSourceFile, RebootType.NoReboot,
                    operationMessageOnMissingSourceFile);
            }

            try
            {
                await CopyFileAsync().ConfigureAwait(false);
                // This is set only after CopyFileAsync completes without throwing.
                OperationHasBeenExecuted = true;
                return ResultHelpers.GetGeneralResult(OperationResult.Success, RebootType, LoggerMessageOnSuccess);
            }
            catch (Exception fileCopyingException)
            {
                var operationMessage = $"Problem with copying of the '{_sourcePath}' file. " +
                                       $"Reason: {fileCopyingException.Message}. " +
                                       $"{fileCopyingException.Message}";

                return ResultHelpers.GetGeneralResult(StopOnErrors ? OperationResult.FatalFailure : OperationResult.FailureButContinue,
                    RebootType.NoReboot, operationMessage);
            }
        }

        public void VerifyOperationResults()
        {
            DestinationFile.Refresh();
            // When StopOnErrors is off, a missing destination is tolerated and nothing is thrown.
            if (!DestinationFile.Exists && StopOnErrors)
                throw new DriverOperationException(
                    $"The '{SourceFile}' file did not copy successfully to '{DestinationFile}'.");
        }
    }
}
