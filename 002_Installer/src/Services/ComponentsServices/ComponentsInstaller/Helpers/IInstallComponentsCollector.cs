/*
 * Declares a filter that takes a collection of components and returns the collection of those to
 * install.
 */
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;
using System.Collections.Generic;

namespace Installer.Services.ComponentsServices.ComponentsInstaller.Helpers
{
    public interface IInstallComponentsCollector
    {
        ICollection<IComponent> Collect(ICollection<IComponent> components);
    }
}
