/*
 * Declares a step that folds a collection of operation results into a final result written to the
 * registry, returning its own IOperationResult.
 */
using Installer.Core.Models.Results;
using System.Threading.Tasks;
using System.Collections.Generic;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourHelpers.Setters
{
    public interface IFinalResultSetter
    {
        Task<IOperationResult> SetFinalResultInRegistryAsync(ICollection<IOperationResult> operationResults);
    }
}
