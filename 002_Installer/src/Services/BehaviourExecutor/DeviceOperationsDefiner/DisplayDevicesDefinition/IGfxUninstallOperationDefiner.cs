/*
 * An IOperationsDefinition with no members of its own; only its type name differs.
 */
namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DisplayDevicesDefinition
{
    public interface IGfxUninstallOperationDefiner : IOperationsDefinition
    {
    }
}
