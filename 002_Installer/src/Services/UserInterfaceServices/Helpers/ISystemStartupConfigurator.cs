/*
 * Declares setting up a run-once startup task that auto-installs a device operation at a given
 * stage, returning success as a bool.
 */
using Installer.Core.Models.Enums;
using System.Threading.Tasks;

namespace Installer.Services.UserInterfaceServices.Helpers
{
    public interface ISystemStartupConfigurator
    {
        Task<bool> ConfigureRunOnceTaskForAutoInstallAsync(DeviceOperationType deviceOperationType, string autoInstallStage, params string[] additionalParams);
    }
}
