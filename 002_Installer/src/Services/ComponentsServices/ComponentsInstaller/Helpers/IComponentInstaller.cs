/*
 * Declares installing one IComponent asynchronously and reporting whether it succeeded as a bool.
 */
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;
using System.Threading.Tasks;

namespace Installer.Services.ComponentsServices.ComponentsInstaller.Helpers
{
    public interface IComponentInstaller
    {
        Task<bool> InstallAsync(IComponent component);
    }
}
