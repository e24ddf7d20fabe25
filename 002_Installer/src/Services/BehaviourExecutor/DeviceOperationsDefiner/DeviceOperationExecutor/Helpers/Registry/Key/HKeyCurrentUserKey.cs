/*
 * Registry key fixed to the current-user hive; the subkey path is relative to that hive, and the
 * view defaults to Default.
 */
namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Helpers.Registry.Key
{
    public class HKeyCurrentUserKey : RegistryKey
    {
        public HKeyCurrentUserKey(string subKey, RegistryView regView = RegistryView.Default)
            : base(subKey, Microsoft.Win32.RegistryHive.CurrentUser, regView)
        {
        }
    }
}
