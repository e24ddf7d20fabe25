/*
 * InstallAsync returns a plain Task, so no outcome comes back through its result.
 */
using System.Threading.Tasks;

namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.SilentMode.Helpers
{
    public interface ISilentModeComponentsInstaller
    {
        Task InstallAsync();
    }
}
