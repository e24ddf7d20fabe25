/*
 * Intermediate base for folder operations that adds nothing beyond passing the destination path to
 * FileSystemOperation.
 */
namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.FileSystem.Folder
{
    public abstract class FolderOperation : FileSystemOperation
    {
        protected FolderOperation(string destinationPath) : base(destinationPath)
        {
        }
    }
}
