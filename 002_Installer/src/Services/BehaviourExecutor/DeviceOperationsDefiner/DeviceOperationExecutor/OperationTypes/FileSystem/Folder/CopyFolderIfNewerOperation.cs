/*
 * Folder copy variant that passes ReplaceNewer to the CopyDirectoryWithContentTo extension. The
 * source check, result mapping, verification and undo all come from CopyFolderOperation, whose
 * RunAsync calls CopyFolderAsync.
 */
namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.FileSystem.Folder
{
    using System.Globalization;
    using System.Threading.Tasks;
    using Core.Extensions;
    using Core.Services.ResourcesManagers.Helpers.TemporaryFolderManager;
    using Installer.Core.Resources.Languages;

    public class CopyFolderIfNewerOperation : CopyFolderOperation
    {
        public CopyFolderIfNewerOperation(ITempFolderManager tempFolderManager, string sourcePath, string destinationPath) : base(tempFolderManager, sourcePath, destinationPath)
        {
        }

        public override string OperationUiDescription =>
            string.Format(
                CultureInfo.InvariantCulture,
                Lang.OperationExecutor_CopyFolderIfNewerDescription,
                this.SourceDirectory,
                this.DestinationPath);

        public override string OperationLoggerDescription => $"Copy \"{this.SourceDirectory} folder (if newer) to \"{this.DestinationPath}\"";

        /// <summary>
        /// The recursive copy runs on a pool thread, and an exception from it faults the task that
        /// CopyFolderOperation.RunAsync awaits and turns into a failure result.
        /// </summary>
        protected override Task CopyFolderAsync()
        {
            return Task.Run(
                () => this.SourceDirectory.CopyDirectoryWithContentTo(this.DestinationDirectory, FileOperationsExtensions.CopyOption.ReplaceNewer));
        }
    }
}
