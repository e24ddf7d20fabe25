/*
 * Base for registry operations. Derived constructors set Key, IgnoreErrors picks the failure
 * severity through StopOnErrors, and the reboot type is always NoReboot.
 */
namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.Registry
{
    using DeviceOperationExecutor.Helpers.Registry.Key;
    using Installer.Core.Models.Enums;

    public abstract class RegistryOperation : DriverOperation
    {
        public bool IgnoreErrors { get; set; }

        public bool StopOnErrors => !this.IgnoreErrors;

        public RegistryKey Key { get; protected set; }

        protected RebootType RebootType => RebootType.NoReboot;
    }
}
