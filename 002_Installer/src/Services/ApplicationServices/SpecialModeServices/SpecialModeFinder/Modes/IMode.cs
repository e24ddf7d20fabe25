/*
 * A mode says whether it must run, needs the UI and needs closing afterwards. It supplies start,
 * success and failure log texts and yields an exit code when executed.
 */
using System.Threading.Tasks;
using Installer.Core.Models.Enums;

namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes
{
    public interface IMode
    {
        bool MustBeExecuted { get; }

        bool NeedsUI { get; }

        bool AfterExecutionNeedsClosing { get; }

        string LogOnStartMessage { get; }

        string LogOnSuccessMessage { get; }

        string LogOnFailureMessage { get; }

        Task<WinExitCodes> ExecuteModeAsync();
    }
}
