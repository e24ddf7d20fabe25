/*
 * Contract describing how one handled exception type is shown: its header, description text,
 * buttons and the process exit code.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Installer.Core.Models.Enums;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.ErrorStageViewModelServices.ExceptionViewLoader.Loaders
{
    public interface IExceptionViewable
    {
        HandledExceptionType HandledExceptionType { get; }

        string Header { get; }

        string Description { get; }

        /// <summary>
        /// Maps each string key to the ICommand bound to that button.
        /// </summary>
        Dictionary<string, ICommand> Buttons { get; }
        WinExitCodes ExitCode { get; }
    }
}
