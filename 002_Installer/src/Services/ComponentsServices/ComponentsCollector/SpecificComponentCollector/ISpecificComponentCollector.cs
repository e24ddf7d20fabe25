/*
 * Declares a source of one specific group of IComponent instances, returned synchronously as a
 * collection, with no inputs.
 */
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;
using System.Collections.Generic;

namespace Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector
{
    public interface ISpecificComponentCollector
    {
        ICollection<IComponent> GetSpecificComponents();
    }
}
