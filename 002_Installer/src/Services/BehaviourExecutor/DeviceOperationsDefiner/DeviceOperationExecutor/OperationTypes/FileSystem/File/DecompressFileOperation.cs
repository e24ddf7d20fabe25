/*
 * Extracts a zip-format archive into a destination directory and can list the extracted paths for
 * rollback. RunAsync checks that the archive exists, then DecompressFileAsync validates the
 * extension and extracts with overwrite; any exception becomes a FatalFailure or
 * FailureButContinue result, depending on StopOnErrors. The _decompressionStarted flag links the
 * run to GetReverseOperations, which re-reads the archive's entry list to build one delete per
 * extracted path. VerifyOperationResults only checks that the destination directory exists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.ResourcesManagers.Helpers.TemporaryFolderManager;
using Installer.Core.Utilities;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.FileSystem.File
{
    public class DecompressFileOperation : FileOperation, IReversibleOperationOnFailure, IReversibleOperationOnUninstall,
        IVerifiableOperation
    {
        private readonly ITempFolderManager _tempFolderManager;
        private readonly string _sourcePath;
        public bool DisallowToRunAsReverse { get; }

        /// <summary>
        /// Extensions are compared without the leading dot and ignoring case.
        /// </summary>
        private static readonly string[] SupportedExtensions = {"zip", "cab"};

        /// <summary>
        /// The flag is reset on each run and set just before extraction, so rollback is offered
        /// even when extraction fails partway. It is not offered when the archive is missing or its
        /// extension is rejected.
        /// </summary>
        private bool _decompressionStarted;

        public DecompressFileOperation(ITempFolderManager tempFolderManager, string sourcePath, string destinationPath)
            : base(destinationPath)
        {
            _tempFolderManager = tempFolderManager;
            _sourcePath = sourcePath ?? throw new ArgumentNullException(nameof(sourcePath));
        }

        public override string OperationUiDescription => string.Format(CultureInfo.InvariantCulture,
            Lang.OperationExecutor_DecompressFileDescription, SourceArchive?.FullName, DestinationPath);

        public override string OperationLoggerDescription =>
            $"Decompress \"{SourceArchive?.FullName}\" file to \"{DestinationPath}\"";


        private FileInfo SourceArchive => new FileInfo(_sourcePath);

        public override async Task<IOperationResult> RunAsync()
        {
            _decompressionStarted = false;
            if (!SourceArchive.Exists)
            {
                return ResultHelpers.GetGeneralResult(
                    StopOnErrors ? OperationResult.FatalFailure : OperationResult.FailureButContinue, RebootType.NoReboot,
                    $"The '{SourceArchive.FullName}' archive doesn't exist.");
            }

            try
            {
                await DecompressFileAsync().ConfigureAwait(false);
                OperationHasBeenExecuted = true;
                return ResultHelpers.GetGeneralResult(OperationResult.Success, RebootType, LoggerMessageOnSuccess);
            }
            catch (Exception decompressionException)
            {
                return ResultHelpers.GetGeneralResult(
                    StopOnErrors ? OperationResult.FatalFailure : OperationResult.FailureButContinue,
                    RebootType.NoReboot,
                    $"Problem with decompressing the '{SourceArchive.FullName}' file. " +
                    $"Reason: {decompressionException.Message}.");
            }
        }

        public void VerifyOperationResults()
        {
            var destinationDirectory = new DirectoryInfo(DestinationPath);
            // Only the directory is checked, not the individual files, and only when StopOnErrors
            // is on.
            if (!destinationDirectory.Exists && StopOnErrors)
                throw new DriverOperationException(
                    $"The destination path '{DestinationPath}' for the decompressed archive doesn't exist.");
        }

        public IList<DriverOperation> GetReverseOperations()
        {
            var reverseOperations = new List<DriverOperation>();
            if (!_decompressionStarted)
                return reverseOperations;

            var destinationDirectory = new DirectoryInfo(DestinationPath);
            // This reopens the source archive, so the archive must still be readable when reverse
            // operations are requested.
            using var extractedArchive = ZipFile.Open(SourceArchive.FullName, ZipArchiveMode.Read);
            foreach (var archiveEntry in extractedArchive.Entries)
            {
                // For example, destination C:\Out and entry a.inf give C:\Out\a.inf.
                var archiveFullSubPath = Path.Combine(destinationDirectory.FullName, archiveEntry.FullName);
                reverseOperations.Add(new DeleteFileOperation(_tempFolderManager, archiveFullSubPath));
            }

            return reverseOperations;
        }

        private static bool IsSupportedArchiveFile(FileInfo file)
        {
            // For example, 'Drivers.ZIP' has the Extension '.ZIP', which is trimmed to 'ZIP' and
            // matches 'zip' ignoring case.
            return SupportedExtensions.Any(supportedExtension =>
                file.Extension.TrimStart('.').Equals(supportedExtension, StringComparison.OrdinalIgnoreCase));
        }

        private async Task DecompressFileAsync()
        {
            if (!IsSupportedArchiveFile(SourceArchive))
                throw new DriverOperationException(
                    $"The {SourceArchive.FullName} file is not a supported extractable archive.");

            var destinationDirectory = new DirectoryInfo(DestinationPath);

            try
            {
                _decompressionStarted = true;
                // overwriteFiles: true lets extraction replace files that already exist in the
                // destination.
                await Task.Run(() =>
                    ZipFile.ExtractToDirectory(SourceArchive.FullName, destinationDirectory.FullName,
                        overwriteFiles: true)
                ).ConfigureAwait(false);
            }
            catch (Exception decompressionException)
            {
                // RunAsync turns this into FailureButContinue when errors are ignored.
                throw new DriverOperationException(
                    $"Problem with extracting the {SourceArchive.FullName} archive. " +
                    $"Reason: {decompressionException.Message}.", decompressionException);
            }
        }
    }
}
