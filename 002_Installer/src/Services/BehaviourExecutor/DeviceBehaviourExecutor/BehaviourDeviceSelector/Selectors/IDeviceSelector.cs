/*
 * Declares a per-device-type filter over device bundles. DeviceType exposes the setup class a
 * given selector handles, so an implementation can be matched to the type a caller requests.
 */
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using System.Collections.Generic;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourDeviceSelector.Selectors
{
    public interface IDeviceSelector
    {
        DeviceSetupClassType DeviceType { get; }

        ICollection<DeviceDataBundle> GetProperDevices(ICollection<DeviceDataBundle> deviceDataBundles);
    }
}
