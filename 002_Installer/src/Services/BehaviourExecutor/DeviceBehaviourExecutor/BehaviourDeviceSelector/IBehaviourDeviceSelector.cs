/*
 * Declares a selector that narrows a collection of device bundles to those that suit one
 * DeviceSetupClassType, which the caller passes in with each call.
 */
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using System.Collections.Generic;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourDeviceSelector
{
    public interface IBehaviourDeviceSelector
    {
        ICollection<DeviceDataBundle> GetProperDeviceBundles(ICollection<DeviceDataBundle> deviceDataBundles, DeviceSetupClassType deviceType);
    }
}
