/*
 * Offers the injected component only when the path finder reports a path for it. Otherwise, or if
 * the lookup throws, it logs and returns null.
 */
using Installer.Core.Utilities.Logging;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;
using Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers;
using System;

namespace Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.Creators
{
    public class IdcaComponentCreator : IComponentCreator
    {
        private readonly IIdcaPathFinder _idcaPathFinder;
        private readonly IIdcaComponent _idcaComponent;
        public IdcaComponentCreator(
            IIdcaPathFinder idcaPathFinder,
            IIdcaComponent idcaComponent)
        {
            _idcaPathFinder = idcaPathFinder;
            _idcaComponent = idcaComponent;
        }

        public IComponent? CreateComponent()
        {
            try
            {
                // Only null versus non-null matters here, so an empty path still counts as found.
                if (_idcaPathFinder.GetIdcaComponentPath() is not null)
                {
                    // The same injected instance is returned on every call, not a new one.
                    return _idcaComponent;
                }
            }
            catch (Exception e)
            {
                // A failing lookup is treated the same as a missing path.
                Logger.Exception(e, "Something went wrong while getting IDCA component");
            }

            return null;
        }
    }
}
