/*
 * Declares asynchronous installation of a collection of components; the task carries no result for
 * any single component.
 */
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.Services.ComponentsServices.ComponentsInstaller
{
    public interface IComponentsInstaller
    {
        Task InstallAsync(ICollection<IComponent> components);
    }
}
