/*
 * Picks the set of log messages that matches an operation's behaviour type and device type. All
 * registered message selectors are filtered on both values, and the first match is returned.
 * Duplicate matches are logged as a warning, and no match is logged as an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models;
using Installer.Core.Utilities.Logging;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourMessageSelector.Selectors;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourMessageSelector
{
    public class BehaviourMessageSelector : IBehaviourMessageSelector
    {
        /// <summary>
        /// Every implementation is checked on each call, and nothing is cached between calls.
        /// </summary>
        private readonly IEnumerable<IMessageSelector> _messageSelectors;

        public BehaviourMessageSelector(IEnumerable<IMessageSelector> messageSelectors)
        {
            _messageSelectors = messageSelectors ?? throw new ArgumentNullException(nameof(messageSelectors));
        }

        public IMessageSelector GetMessageSelector(OperationTypeBundle operationTypeBundle)
        {
            try
            {
                if (operationTypeBundle == null)
                    throw new ArgumentNullException(nameof(operationTypeBundle));

                var found = _messageSelectors.Where(d => 
                    d.BehaviourType.Equals(operationTypeBundle.DeviceOperationType) 
                    && d.DeviceType.Equals(operationTypeBundle.DeviceType)).ToList();
                if (found.Count > 1)
                {
                    Logger.Warning($"Found more than one matching {nameof(IMessageSelector)}. " +
                                   $"Behaviour = {operationTypeBundle.DeviceOperationType}, " +
                                   $"Device = {operationTypeBundle.DeviceType}.");
                }
                else if (found.Count == 0)
                {
                    // No match logs an error but still returns null rather than throwing, so
                    // callers must handle null.
                    Logger.Error($"Found zero matching {nameof(IMessageSelector)}. " +
                                 $"Behaviour = {operationTypeBundle.DeviceOperationType}, " +
                                 $"Device = {operationTypeBundle.DeviceType}.");
                }
                    
                // FirstOrDefault returns the first match in the injected order, even after a
                // duplicate warning, or null when nothing matched.
                return found.FirstOrDefault();
            }
            catch (Exception e)
            {
                // A null bundle or a failing selector property also ends here, and the method
                // returns null.
                Logger.Exception(e, "Something went wrong while getting message selector.");
            }

            return null;
        }
    }
}
