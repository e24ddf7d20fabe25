/*
 * Declares two asynchronous checks over device bundles, one deciding whether a reboot is required
 * and one checking device status, each reporting through IOperationResult.
 */
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourHelpers.Checkers
{
    public interface IDeviceRebootChecker
    {
        /// <summary>
        /// The caller supplies the RebootType to report when a reboot turns out to be needed.
        /// </summary>
        Task<IOperationResult> IsDeviceRebootRequiredAsync(ICollection<DeviceDataBundle> devicesData, RebootType rebootTypeWhenRebootIsNeeded);
    }

    public interface IDeviceStatusChecker
    {
        Task<IOperationResult> CheckDeviceStatusAsync(ICollection<DeviceDataBundle> devicesData);
    }
}
