/*
 * Combines IComponent, ISilentInstallable, IVersionable and IDisplayable under one type name and
 * declares no members of its own.
 */
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;

namespace Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents
{
    public interface IIdcaComponent : IComponent, ISilentInstallable, IVersionable, IDisplayable
    {
    }
}
