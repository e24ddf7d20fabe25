/*
 * Declares a lookup that maps an OperationTypeBundle to the IMessageSelector supplying log text
 * for that operation.
 */
using Installer.Core.Models;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourMessageSelector.Selectors;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourMessageSelector
{
    public interface IBehaviourMessageSelector
    {
        IMessageSelector GetMessageSelector(OperationTypeBundle operationTypeBundle);
    }
}
