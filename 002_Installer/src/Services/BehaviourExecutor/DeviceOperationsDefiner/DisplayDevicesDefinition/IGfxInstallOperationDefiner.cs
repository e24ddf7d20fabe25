/*
 * Adds no members to IOperationsDefinition and only gives it a separate type name.
 */
namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DisplayDevicesDefinition
{
    public interface IGfxInstallOperationDefiner : IOperationsDefinition
    {
    }
}
