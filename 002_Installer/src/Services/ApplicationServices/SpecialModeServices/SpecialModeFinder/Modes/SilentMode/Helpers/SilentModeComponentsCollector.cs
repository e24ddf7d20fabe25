/*
 * Returns the available extra components that can be installed silently and that report
 * installation as currently possible.
 */
#nullable enable
using Installer.Services.ComponentsServices.ComponentsCollector;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.SilentMode.Helpers
{
    public class SilentModeComponentsCollector : ISilentModeComponentsCollector
    {
        private readonly IComponentsCollector _componentsCollector;

        public SilentModeComponentsCollector(IComponentsCollector componentsCollector)
        {
            _componentsCollector = componentsCollector;
        }

        public async Task<ICollection<IComponent>> CollectAsync()
        {
            var components = await _componentsCollector.AvailableExtras;

            var eligibleComponents = new List<IComponent>();
            foreach (var component in components)
            {
                // Components that do not implement ISilentInstallable, or whose
                // IsInstallationPossible returns false, are left out; an empty source gives an
                // empty list.
                if (component is ISilentInstallable { } installable && installable.IsInstallationPossible())
                {
                    eligibleComponents.Add(component);
                }
            }

            return eligibleComponents;
        }
    }
}
