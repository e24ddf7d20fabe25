/*
 * Supplies no extras: each read of AvailableExtras builds a new AsyncLazy over an already
 * completed task that holds an empty list, so nothing is collected or cached.
 */
using Installer.Core.Models;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.Services.ComponentsServices.ComponentsCollector
{
    public class ComponentsCollectorIgccOnly : IComponentsCollector
    {
        public AsyncLazy<ICollection<IComponent>> AvailableExtras => new AsyncLazy<ICollection<IComponent>>(() => Task.FromResult((ICollection<IComponent>) new List<IComponent>()));
    }
}
