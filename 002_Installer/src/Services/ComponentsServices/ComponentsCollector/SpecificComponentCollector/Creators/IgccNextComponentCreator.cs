/*
 * Returns the injected component when its path finder yields any non-null path, and null
 * otherwise. Exceptions from the lookup are logged and also give null, so callers never see them.
 */
using Installer.Core.Utilities.Logging;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;
using Installer.Services.ComponentsServices.ComponentsHelpers.IgccNextComponentHelpers;
using System;

namespace Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.Creators
{
    public class IgccNextComponentCreator : IComponentCreator
    {
        private readonly IIgccNextPathFinder _igccNextPathFinder;
        private readonly IIgccNextComponent _igccNextComponent;

        public IgccNextComponentCreator(IIgccNextPathFinder igccNextPathFinder, IIgccNextComponent igccNextComponent)
        {
            _igccNextPathFinder = igccNextPathFinder;
            _igccNextComponent = igccNextComponent;
        }

        public IComponent? CreateComponent()
        {
            try
            {
                // The path is only tested for null, and the found value is not passed on. The
                // component reads its path again itself.
                if (_igccNextPathFinder.GetIgccNextComponentPath() is not null)
                {
                    // The same instance is returned on every call, so any state set on it persists
                    // across calls.
                    return _igccNextComponent;
                }
            }
            catch (Exception e)
            {
                // The logged exception is swallowed, and control falls through to the null return.
                Logger.Exception(e, "Something went wrong while getting IGCC Next component");
            }

            return null;
        }
    }
}
