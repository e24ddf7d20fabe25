/*
 * Hands a device collection to the injected IDeviceSelector whose DeviceType equals the requested
 * setup class and returns that selector's result. Any failure is logged and becomes an empty list,
 * including having no selector for the class. Callers therefore cannot tell a missing selector
 * from one that matched nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Utilities.Logging;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourDeviceSelector.Selectors;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourDeviceSelector
{
    public class BehaviourDeviceSelector : IBehaviourDeviceSelector
    {
        private readonly IEnumerable<IDeviceSelector> _deviceSelectors;

        public BehaviourDeviceSelector(IEnumerable<IDeviceSelector> deviceSelectors)
        {
            _deviceSelectors = deviceSelectors;
        }

        public ICollection<DeviceDataBundle> GetProperDeviceBundles(ICollection<DeviceDataBundle> deviceDataBundles,
                                                                    DeviceSetupClassType deviceType)
        {
            try
            {
                // If several selectors share a DeviceType, the first in injection order is used.
                var selector = _deviceSelectors.FirstOrDefault(s => s.DeviceType.Equals(deviceType));
                if (selector == null)
                {
                    // Thrown only so that the catch below logs it with the device type.
                    throw new System.InvalidOperationException($"There is no proper behaviour device selector for device = \"{deviceType}\"");
                }

                return selector.GetProperDevices(deviceDataBundles);
            }
            catch (System.Exception ex)
            {
                Logger.Exception(ex, $"Something went wrong while getting proper devices bundles for device = \"{deviceType}\"");
            }

            // Reached only after an exception, and a new empty list is returned.
            return new List<DeviceDataBundle>();
        }
    }
}
