/*
 * Base for copying a whole folder. RunAsync checks that the source exists, awaits the variant's
 * CopyFolderAsync, and maps the outcome to a result whose severity follows StopOnErrors. Derived
 * classes decide only how existing files are treated. After a run, VerifyOperationResults checks
 * that the destination is present, and GetReverseOperations supplies a folder delete to undo the
 * copy.
 */
namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.FileSystem.Folder
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Threading.Tasks;
    using Core.Services.ResourcesManagers.Helpers.TemporaryFolderManager;
    using Installer.Core.Models.Enums;
    using Installer.Core.Models.Results;
    using Installer.Core.Utilities;

    public abstract class CopyFolderOperation : FolderOperation,
        IReversibleOperationOnFailure,
        IReversibleOperationOnUninstall,
        IVerifiableOperation
    {
        private readonly ITempFolderManager _tempFolderManager;
        private readonly string _sourcePath;

        protected CopyFolderOperation(ITempFolderManager tempFolderManager, string sourcePath, string destinationPath)
                : base(destinationPath)
        {
            this._tempFolderManager = tempFolderManager;
            this._sourcePath = sourcePath ?? throw new ArgumentNullException(nameof(sourcePath));
        }

        public bool DisallowToRunAsReverse { get; }

        /// <summary>
        /// Both directory properties build a new DirectoryInfo on each access, so Exists is read
        /// from disk at that moment and not from a cached object.
        /// </summary>
        protected DirectoryInfo SourceDirectory => new DirectoryInfo(this._sourcePath);

        protected DirectoryInfo DestinationDirectory => new DirectoryInfo(this.DestinationPath);

        public override async Task<IOperationResult> RunAsync()
        {
            // A missing source is reported before any copying starts, and OperationHasBeenExecuted
            // stays false.
            if (this.SourceDirectory.Exists == false)
            {
                var resultMessage = $"The '{this.SourceDirectory}' source directory doesn't exist.";
                return ResultHelpers.GetGeneralResult(this.StopOnErrors ? Installer.Core.Models.Enums.OperationResult.FatalFailure : Installer.Core.Models.Enums.OperationResult.FailureButContinue, RebootType.NoReboot, resultMessage);
            }

            try
            {
                await this.CopyFolderAsync()
                    .ConfigureAwait(false);
                // This is set only after the copy finished without an exception, so a failed copy
                // is not marked as executed.
                this.OperationHasBeenExecuted = true;

                return ResultHelpers.GetGeneralResult(Installer.Core.Models.Enums.OperationResult.Success, this.RebootType, DriverOperation.LoggerMessageOnSuccess);
            }
            catch (Exception e)
            {
                var message = $"Problem with copying the {this.SourceDirectory.FullName} folder. Reason: {e.Message}.";
                return ResultHelpers.GetGeneralResult(this.StopOnErrors ? Installer.Core.Models.Enums.OperationResult.FatalFailure : Installer.Core.Models.Enums.OperationResult.FailureButContinue, RebootType.NoReboot, message);
            }
        }

        public IList<DriverOperation> GetReverseOperations()
        {
            // The reverse delete removes the whole destination folder, not only the copied items,
            // because DeleteFolderOperation's deleteFolderIfNotEmpty defaults to true. That delete
            // makes its own backup first.
            return new List<DriverOperation> { new DeleteFolderOperation(this._tempFolderManager, this.DestinationPath) };
        }

        public void VerifyOperationResults()
        {
            this.DestinationDirectory.Refresh();
            // Throws only when the destination is missing and errors are not ignored; a
            // destination that already existed before the copy also passes.
            if (this.DestinationDirectory.Exists == false && this.StopOnErrors)
            {
                throw new DriverOperationException($"The '{this._sourcePath}' file did not copy successfully to '{this.DestinationPath}'.");
            }
        }

        protected abstract Task CopyFolderAsync();
    }
}
