/*
 * Declares a parameterless asynchronous step that applies new display settings and reports the
 * outcome as an IOperationResult.
 */
using Installer.Core.Models.Results;
using System.Threading.Tasks;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourHelpers.Setters
{
    public interface IDisplaySettingSetter
    {
        Task<IOperationResult> SetNewDisplaySettingsAsync();
    }
}
