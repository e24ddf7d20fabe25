/*
 * CollectAsync yields a collection of IComponent, the same component interface that
 * IDisplayableComponent exposes as ComponentDetails.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;

namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.SilentMode.Helpers
{
    public interface ISilentModeComponentsCollector
    {
        Task<ICollection<IComponent>> CollectAsync();
    }
}
