/*
 * Adds no members to IOperationsDefinition and exists only as a separate type name.
 */
namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.MediaDevicesDefinition
{
    public interface IAudioUninstallOperationDefiner : IOperationsDefinition
    {
    }
}
