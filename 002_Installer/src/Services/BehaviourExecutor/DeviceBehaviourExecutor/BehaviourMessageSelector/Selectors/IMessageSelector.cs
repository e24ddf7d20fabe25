/*
 * Declares a read-only source of start, fail and success log messages, keyed by BehaviourType and
 * DeviceType so each implementation serves one operation-and-device pair.
 */
using Installer.Core.Models.Enums;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourMessageSelector.Selectors
{
    public interface IMessageSelector
    {
        DeviceOperationType BehaviourType { get; }

        DeviceSetupClassType DeviceType { get; }

        string StartLogMessage { get; }

        string FailLogMessage { get; }

        string SuccessLogMessage { get; }
    }
}
