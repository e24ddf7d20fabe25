/*
 * CopyAsync takes a destination directory and returns success as an awaited bool.
 */
using System.Threading.Tasks;

namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.CreateMupMode.Copiers
{
    public interface ICopier
    {
        Task<bool> CopyAsync(string destinationDirectory);
    }
}
