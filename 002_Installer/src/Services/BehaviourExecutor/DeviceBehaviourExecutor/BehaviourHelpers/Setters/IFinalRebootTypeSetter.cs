/*
 * Declares a step that derives one final reboot type from all collected operation results, records
 * it in the registry and reports its own result.
 */
using Installer.Core.Models.Results;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourHelpers.Setters
{
    public interface IFinalRebootTypeSetter
    {
        Task<IOperationResult> SetFinalRebootTypeInRegistryAsync(ICollection<IOperationResult> allOperationResults);
    }
}
