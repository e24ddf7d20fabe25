/*
 * Takes the start window and returns a task, so callers await the special-mode start.
 */
using System.Threading.Tasks;
using Installer.Views;

namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeExecutor
{
    public interface ISpecialModeExecutor
    {
        Task StartSpecialModeIfNeededAsync(StartWindow startWindow);
    }
}
