/*
 * Assembles the fixed set of extra components. The IGfxBlankComponent instance always comes first,
 * followed by whatever each injected creator produces, in enumeration order. Creators that return
 * null are skipped, so the result length is one plus the number of non-null creations.
 */
using Installer.Core.Utilities.Logging;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.Creators;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;
using System;
using System.Collections.Generic;

namespace Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector
{
    public class SpecificComponentCollector : ISpecificComponentCollector
    {
        private readonly IEnumerable<IComponentCreator> _componentCreators;
        private readonly IGfxBlankComponent _gfxBlankComponent;

        public SpecificComponentCollector(
            IEnumerable<IComponentCreator> componentCreators,
            IGfxBlankComponent gfxBlankComponent)
        {
            _componentCreators = componentCreators;
            _gfxBlankComponent = gfxBlankComponent;
        }

        public ICollection<IComponent> GetSpecificComponents()
        {
            try
            {
                // Seeding the list puts the blank component at index 0; with three creators, one
                // of which returns null, the result holds three entries.
                var createdComponents = new List<IComponent>
                {
                    _gfxBlankComponent,
                };

                foreach (var componentCreator in _componentCreators)
                {
                    var component = componentCreator.CreateComponent();
                    if (component != null)
                    {
                        createdComponents.Add(component);
                    }
                }

                return createdComponents;
            }
            catch (Exception e)
            {
                // If any creator throws, the partly built list is dropped and an empty list is
                // returned, so even the blank component is absent; a null creator sequence also
                // ends up here, through the foreach.
                Logger.Exception(e, "Something went wrong while getting pre-defined components.");
            }

            return new List<IComponent>();
        }
    }
}
