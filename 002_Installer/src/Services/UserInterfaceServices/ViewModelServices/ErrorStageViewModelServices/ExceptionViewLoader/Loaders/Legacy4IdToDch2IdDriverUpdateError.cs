/*
 * Describes the error view for the Legacy4Id to Dch2Id driver update error: a localized header and
 * description, and a single Close button that closes the app with cleanup and the generic ERROR
 * code.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.MVVM.Common;
using Installer.Services.ApplicationServices.AppCloser;
using System.Collections.Generic;
using System.Windows.Input;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.ErrorStageViewModelServices.ExceptionViewLoader.Loaders
{
    public class Legacy4IdToDch2IdDriverUpdateError : IExceptionViewable
    {
        private readonly IAppCloser _appCloser;

        public Legacy4IdToDch2IdDriverUpdateError(IAppCloser appCloser)
        {
            _appCloser = appCloser;
        }

        public string Header => Lang.ExceptionView_Legacy4IDToDCH2IDDriverUpdateErrorHeader;
        public string Description => Lang.ExceptionView_Legacy4IDToDCH2IDDriverUpdateErrorDescription;

        public Dictionary<string, ICommand> Buttons => new Dictionary<string, ICommand>
        {
            {
                Lang.Common_CloseLabel,
                new RelayCommand(() => _appCloser.CloseApp(cleanUp: true, ExitCode))
            }
        };

        /// <summary>
        /// Shared by the Close button and ExceptionViewLoader, which copies it into the model and
        /// passes it to the exit code selector for the description.
        /// </summary>
        public WinExitCodes ExitCode => WinExitCodes.ERROR;

        public HandledExceptionType HandledExceptionType => HandledExceptionType.DriverLegacy4IdToDchError;
    }
}
