/*
 * Declares two read-only directory path properties, CuiDchDriverDirectoryPath and
 * CuiDcDriverDirectoryPath.
 */
namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.OperationVariableCollector
{
    public interface ICuiDriverDirectoryCollector
    {
        string CuiDchDriverDirectoryPath { get; }

        string CuiDcDriverDirectoryPath { get; }
    }
}
