/*
 * Declares a synchronous logger for the result held in a BehaviourDataBundle.
 */
using Installer.Core.Models;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourHelpers.Loggers
{
    public interface IBehaviourResultLogger
    {
        void Log(BehaviourDataBundle behaviourDataBundle);
    }
}
