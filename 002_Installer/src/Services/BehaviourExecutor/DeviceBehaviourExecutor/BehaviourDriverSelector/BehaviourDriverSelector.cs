/*
 * Picks the single driver selector registered for a given operation type and device setup class.
 * The constructor takes every injected IDriverSelector. GetDriverSelector filters them on both
 * BehaviourType and DeviceType. It logs a warning when several match and an error when none do,
 * then returns the first match or null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models;
using Installer.Core.Utilities.Logging;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourDriverSelector
{
    public class BehaviourDriverSelector : IBehaviourDriverSelector
    {
        private readonly IEnumerable<Selectors.IDriverSelector> _driverSelectors;

        public BehaviourDriverSelector(IEnumerable<Selectors.IDriverSelector> driverSelectors)
        {
            _driverSelectors = driverSelectors ?? throw new ArgumentNullException(nameof(driverSelectors));
        }

        public Selectors.IDriverSelector GetDriverSelector(OperationTypeBundle operationTypeBundle)
        {
            try
            {
                if (operationTypeBundle == null)
                {
                    throw new ArgumentNullException(nameof(operationTypeBundle));
                }
                // Both keys must match, so a Repair selector for Media is never returned for
                // StartOver on Media.
                var selectors = _driverSelectors.Where(d => d.BehaviourType.Equals(operationTypeBundle.DeviceOperationType) &&
                                                            d.DeviceType.Equals(operationTypeBundle.DeviceType)).ToList();
                if (selectors.Count > 1)
                {
                    Logger.Warning($"Found more than one matching {nameof(Selectors.IDriverSelector)}. " +
                                        $"Behaviour = {operationTypeBundle.DeviceOperationType}, " +
                                        $"Device = {operationTypeBundle.DeviceType}.");
                }
                else if (selectors.Count == 0)
                {
                    Logger.Error($"Found zero matching {nameof(Selectors.IDriverSelector)}. " +
                                      $"Behaviour = {operationTypeBundle.DeviceOperationType}, " +
                                      $"Device = {operationTypeBundle.DeviceType}.");
                }
                // With duplicates, the first in enumeration order wins; with no match,
                // FirstOrDefault gives null, so callers must handle null.
                return selectors.FirstOrDefault();
            }
            catch (Exception exception)
            {
                Logger.Exception(exception, "Something went wrong while getting driver selector.");
            }
            // Reached only after an exception, including the null-argument one thrown above, which
            // is logged here instead of being propagated.
            return null;
        }
    }
}
