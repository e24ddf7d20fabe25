/*
 * Describes the error view for a failed fresh installation: a localized header and description,
 * and a single OK button that closes the app with cleanup and the generic ERROR code.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.MVVM.Common;
using Installer.Services.ApplicationServices.AppCloser;
using System.Collections.Generic;
using System.Windows.Input;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.ErrorStageViewModelServices.ExceptionViewLoader.Loaders
{
    public class FreshInstallationFailed : IExceptionViewable
    {
        private readonly IAppCloser _appCloser;

        public FreshInstallationFailed(IAppCloser appCloser)
        {
            _appCloser = appCloser;
        }

        public string Header => Lang.ExceptionView_FreshInstallationFailedHeader;
        public string Description => Lang.ExceptionView_FreshInstallationFailedDescription;

        public Dictionary<string, ICommand> Buttons => new Dictionary<string, ICommand>
        {
            {
                Lang.Common_OkLabel,
                new RelayCommand(() => _appCloser.CloseApp(cleanUp: true, ExitCode))
            }
        };

        /// <summary>
        /// Shared by the OK button and ExceptionViewLoader, which copies it into the model and
        /// passes it to the exit code selector for the description.
        /// </summary>
        public WinExitCodes ExitCode => WinExitCodes.ERROR;

        public HandledExceptionType HandledExceptionType => HandledExceptionType.FreshInstallationFailed;
    }
}
