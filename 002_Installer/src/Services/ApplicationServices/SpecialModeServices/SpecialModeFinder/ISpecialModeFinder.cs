/*
 * Says whether any special mode is pending and whether it can run, and exposes the chosen IMode.
 */
using Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes;

namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder
{
    public interface ISpecialModeFinder
    {
        bool IsAnySpecialModeToExecute();

        bool CanRunSpecialMode();

        IMode ModeToExecute { get; }
    }
}
