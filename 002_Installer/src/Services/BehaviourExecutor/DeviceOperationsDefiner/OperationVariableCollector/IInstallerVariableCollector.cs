/*
 * Exposes installer paths, names and language as read-only strings gathered in one place for
 * operation definitions.
 */
namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.OperationVariableCollector
{
    public interface IInstallerVariableCollector
    {
        string InstalledDriverDirectoryPath { get; }

        string InstallerLanguageName { get; }

        string InstallerDirectoryPath { get; }

        string LogPath { get; }

        string InstallerExeName { get; }
    }
}
