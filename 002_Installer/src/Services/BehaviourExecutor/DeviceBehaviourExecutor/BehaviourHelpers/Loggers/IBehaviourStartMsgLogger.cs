/*
 * Declares a synchronous logger for a behaviour's start message, taking its BehaviourDataBundle.
 */
using Installer.Core.Models;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourHelpers.Loggers
{
    public interface IBehaviourStartMsgLogger
    {
        void Log(BehaviourDataBundle behaviourDataBundle);
    }
}
