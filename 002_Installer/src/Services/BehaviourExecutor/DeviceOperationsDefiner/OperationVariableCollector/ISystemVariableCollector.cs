/*
 * Exposes Windows system and program-files directories as read-only strings, with separate plain
 * and 64-bit system paths and a program-files path for the current OS.
 */
namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.OperationVariableCollector
{
    public interface ISystemVariableCollector
    {
        string SystemDirectoryPath { get; }

        string System64DirectoryPath { get; }

        string ProgramFilesDirectory { get; }

        string ProgramFilesDirectoryForCurrentOs { get; }

        string WindowsDirectory { get; }
    }
}
