/*
 * Declares nothing beyond IOperationsDefinition and serves as a distinct type name for it.
 */
namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.MediaDevicesDefinition
{
    public interface IAudioInstallOperationDefiner : IOperationsDefinition
    {
    }
}
