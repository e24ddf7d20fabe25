/*
 * Copies one file to its destination on a pool thread, passing the ReplaceNewer option to the
 * CopyTo extension. The base copy operation supplies the paths, the run flow and the undo steps,
 * so this class only overrides the two descriptions and the copy step.
 */
namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.FileSystem.File
{
    using System.Globalization;
    using System.Threading.Tasks;
    using Core.Extensions;
    using Core.Services.ResourcesManagers.Helpers.TemporaryFolderManager;
    using Installer.Core.Resources.Languages;

    public class CopyFileIfNewerOperation : CopyFileOperation
    {
        public CopyFileIfNewerOperation(ITempFolderManager tempFolderManager, string sourcePath, string destinationPath) : base(tempFolderManager, sourcePath, destinationPath)
        {
        }

        public override string OperationUiDescription =>
            string.Format(
                CultureInfo.InvariantCulture, 
                Lang.OperationExecutor_CopyFileIfNewerDescription,
                this.SourceFile,
                this.DestinationFile);

        public override string OperationLoggerDescription => $"Copy \"{this.SourceFile}\" file (if newer) to \"{this.DestinationPath}\"";

        protected override Task CopyFileAsync()
        {
            return Task.Run(
                () =>
                {
                    // The copy runs through Task.Run, so an exception it throws faults the
                    // returned task instead of escaping here.
                    this.SourceFile.CopyTo(this.DestinationFile, FileOperationsExtensions.CopyOption.ReplaceNewer);
                    // Refreshes the FileInfo that DestinationFile returns, so that object's cached
                    // state matches the file after the copy.
                    this.DestinationFile.Refresh();
                });
        }
    }
}
