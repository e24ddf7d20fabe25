/*
 * Registry key fixed to the local-machine hive; the subkey path is relative to that hive, and the
 * view defaults to Default.
 */
namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Helpers.Registry.Key
{
    public class HKeyLocalMachineKey : RegistryKey
    {
        public HKeyLocalMachineKey(string subKey, RegistryView regView = RegistryView.Default)
            : base(subKey, Microsoft.Win32.RegistryHive.LocalMachine, regView)
        {
        }
    }
}
