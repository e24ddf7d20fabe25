/*
 * Declares a step that writes a driver version into the registry from the drivers to install and
 * reports success or failure as an IOperationResult.
 */
using Installer.Core.Models;
using Installer.Core.Models.Results;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourHelpers.Setters
{
    public interface IFinalVersionSetter
    {
        Task<IOperationResult> SetDriverVersionInRegistryAsync(ICollection<DriverDataBundle> driversToInstall);
    }
}
