/*
 * Returns the injected component when the path finder reports a path for it, and null when the
 * path is null or the lookup throws.
 */
using Installer.Core.Utilities.Logging;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;
using Installer.Services.ComponentsServices.ComponentsHelpers.IdsaComponentHelpers;
using System;

namespace Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.Creators
{
    public class IdsaComponentCreator : IComponentCreator
    {
        private readonly IIdsaPathFinder _idsaPathFinder;
        private readonly IIdsaComponent _idsaComponent;
        public IdsaComponentCreator(IIdsaPathFinder idsaPathFinder, IIdsaComponent idsaComponent)
        {
            _idsaPathFinder = idsaPathFinder;
            _idsaComponent = idsaComponent;
        }

        public IComponent? CreateComponent()
        {
            try
            {
                // Only a null path counts as missing, so an empty string still makes the component
                // available.
                if (_idsaPathFinder.GetIdsaComponentPath() is not null)
                {
                    // Each call hands back the one instance given to the constructor, so callers
                    // share its state, such as IsSelected.
                    return _idsaComponent;
                }
            }
            catch (Exception e)
            {
                // The exception is logged and swallowed, and the caller sees the same null as for
                // a missing path.
                Logger.Exception(e, "Something went wrong while getting IDSA component");
            }

            return null;
        }
    }
}
