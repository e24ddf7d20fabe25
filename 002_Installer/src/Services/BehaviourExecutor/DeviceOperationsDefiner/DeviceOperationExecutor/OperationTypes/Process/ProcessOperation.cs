/*
 * Shared base for process operations. It requires a file path, turns IgnoreErrors into
 * StopOnErrors to choose result severity, keeps the reboot type at NoReboot and sets a fixed
 * ten-second ProcessTimeout.
 */
namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.Process
{
    using System;
    using Installer.Core.Models.Enums;

    public abstract class ProcessOperation : DriverOperation
    {
        protected ProcessOperation(string filePath)
        {
            this.FilePath = filePath ?? throw new ArgumentNullException(nameof(filePath));
        }

        public bool IgnoreErrors { get; set; }

        protected string FilePath { get; }

        protected bool StopOnErrors => !this.IgnoreErrors;

        /// <summary>
        /// StopProcessOperation uses this to bound its wait after a kill.
        /// </summary>
        protected TimeSpan ProcessTimeout => TimeSpan.FromSeconds(10);

        protected RebootType RebootType => RebootType.NoReboot;
    }
}
