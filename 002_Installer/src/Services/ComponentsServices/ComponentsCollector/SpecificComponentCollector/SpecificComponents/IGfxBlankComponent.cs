/*
 * Joins IComponent and IVersionable under one type without adding members, so an implementer must
 * satisfy both.
 */
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;

namespace Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents
{
    public interface IGfxBlankComponent : IComponent, IVersionable
    {
    }
}
