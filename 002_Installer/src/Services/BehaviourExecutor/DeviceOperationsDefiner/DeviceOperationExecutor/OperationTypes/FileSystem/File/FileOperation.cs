/*
 * Groups file-level operations under the file system base, forwarding only the destination path.
 */
namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.FileSystem.File
{
    public abstract class FileOperation : FileSystemOperation
    {
        protected FileOperation(string destinationPath) : base(destinationPath)
        {
        }
    }
}
