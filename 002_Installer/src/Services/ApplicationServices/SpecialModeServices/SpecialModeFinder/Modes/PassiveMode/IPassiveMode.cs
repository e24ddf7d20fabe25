/*
 * Adds no members to IMode and only gives the passive mode its own type.
 */
namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.PassiveMode
{
    public interface IPassiveMode : IMode
    {
    }
}
