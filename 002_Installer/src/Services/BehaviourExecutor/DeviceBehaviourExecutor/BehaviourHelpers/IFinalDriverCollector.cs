/*
 * Declares a driver collector and a preparer for launching Igcc. CollectAsync returns a bare Task,
 * so anything it gathers must be written into the passed BehaviourDataBundle.
 */
using Installer.Core.Models;
using Installer.Core.Models.Results;
using System.Threading.Tasks;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourHelpers
{
    public interface IFinalDriverCollector
    {
        Task CollectAsync(BehaviourDataBundle behaviourDataBundle);
    }

    public interface IIgccClassicPreparer
    {
        Task<IOperationResult> PrepareIgccToLaunchAsync();
    }
}
