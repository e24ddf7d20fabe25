/*
 * Folder copy variant that passes the Overwrite option to the CopyDirectoryWithContentTo
 * extension. Everything else, including the source check, verification and the folder delete used
 * to undo it, comes from CopyFolderOperation.
 */
namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.FileSystem.Folder
{
    using System.Globalization;
    using System.Threading.Tasks;
    using Core.Extensions;
    using Core.Services.ResourcesManagers.Helpers.TemporaryFolderManager;
    using Installer.Core.Resources.Languages;

    public class CopyFolderOverwriteOperation : CopyFolderOperation
    {
        public CopyFolderOverwriteOperation(ITempFolderManager tempFolderManager, string sourcePath, string destinationPath) : base(tempFolderManager, sourcePath, destinationPath)
        {
        }

        public override string OperationUiDescription =>
            string.Format(
                CultureInfo.InvariantCulture,
                Lang.OperationExecutor_CopyFolderOverwriteDescription,
                this.SourceDirectory,
                this.DestinationPath);

        public override string OperationLoggerDescription => $"Copy folder (overwrite) \"{this.SourceDirectory}\" to \"{this.DestinationPath}\"";

        protected override Task CopyFolderAsync()
        {
            // The copy runs on a pool thread, and an exception from it faults the task that
            // CopyFolderOperation.RunAsync awaits and turns into a failure result.
            return Task.Run(
                () => this.SourceDirectory.CopyDirectoryWithContentTo(this.DestinationDirectory, FileOperationsExtensions.CopyOption.Overwrite));
        }
    }
}
