/*
 * Declares a single general pre-operation step that returns only a Task, and an executor that
 * takes a BehaviourDataBundle and returns a BehaviourDataBundle.
 */
using Installer.Core.Models;
using System.Threading.Tasks;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.Executors.GeneralPreOpsExecutor
{
    public interface IGeneralPreOperation
    {
        Task ExecutePreOperation(BehaviourDataBundle behaviourDataBundle);
    }

    public interface IGeneralPreOpsExecutor
    {
        Task<BehaviourDataBundle> ExecuteAsync(BehaviourDataBundle behaviourDataBundle);
    }
}
