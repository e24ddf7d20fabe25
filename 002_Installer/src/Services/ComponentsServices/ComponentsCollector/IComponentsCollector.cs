/*
 * Exposes the available extra components through a single AsyncLazy property that wraps an
 * IComponent collection; callers reach the collection through that wrapper.
 */
using Installer.Core.Models;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;
using System.Collections.Generic;

namespace Installer.Services.ComponentsServices.ComponentsCollector
{
    public interface IComponentsCollector
    {
        AsyncLazy<ICollection<IComponent>> AvailableExtras { get; }
    }
}
