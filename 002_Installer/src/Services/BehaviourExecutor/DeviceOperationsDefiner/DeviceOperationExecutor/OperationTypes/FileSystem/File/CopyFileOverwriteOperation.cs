/*
 * Concrete copy operation that replaces any existing destination file. It runs the synchronous
 * copy on the thread pool so that the base RunAsync can await it, and exceptions from the copy
 * come back through that RunAsync as failure results.
 */
using System.Globalization;
using System.Threading.Tasks;
using Installer.Core.Extensions;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.ResourcesManagers.Helpers.TemporaryFolderManager;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.FileSystem.File
{
    public class CopyFileOverwriteOperation : CopyFileOperation
    {
        public CopyFileOverwriteOperation(ITempFolderManager tempFolderManager, string sourcePath,
            string destinationPath) : base(tempFolderManager, sourcePath, destinationPath)
        {
        }

        /// <summary>
        /// Formats the localized template with the source and destination FileInfo objects, using
        /// the invariant culture.
        /// </summary>
        public override string OperationUiDescription => string.Format(CultureInfo.InvariantCulture,
            Lang.OperationExecutor_CopyFileOverwriteDescription, SourceFile, DestinationFile);

        public override string OperationLoggerDescription =>
            $"Copy \"{SourceFile}\" file (overwrite) to \"{DestinationPath}\"";

        protected override Task CopyFileAsync()
        {
            return Task.Run(() => SourceFile.CopyTo(DestinationFile, FileOperationsExtensions.CopyOption.Overwrite));
        }
    }
}
