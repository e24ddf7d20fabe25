/*
 * Declares an asynchronous logger for the final driver selection carried in a BehaviourDataBundle;
 * it returns no value.
 */
using Installer.Core.Models;
using System.Threading.Tasks;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourHelpers.Loggers
{
    public interface IFinalDriverSelectionLogger
    {
        Task LogFinalSelectionAsync(BehaviourDataBundle behaviourDataBundle);
    }
}
