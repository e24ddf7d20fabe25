/*
 * Declares a parameterless factory that builds one IComponent, so every input it needs must come
 * from the implementation itself.
 */
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;

namespace Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.Creators
{
    public interface IComponentCreator
    {
        IComponent CreateComponent();
    }
}
