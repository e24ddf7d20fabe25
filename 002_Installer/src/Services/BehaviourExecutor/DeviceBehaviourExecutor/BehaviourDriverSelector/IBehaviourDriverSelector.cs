/*
 * Declares a lookup that, given an OperationTypeBundle, returns the IDriverSelector to use for it
 * rather than any drivers themselves.
 */
using Installer.Core.Models;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourDriverSelector.Selectors;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourDriverSelector
{
    public interface IBehaviourDriverSelector
    {
        IDriverSelector GetDriverSelector(OperationTypeBundle operationTypeBundle);
    }
}
