/*
 * Describes the error view for a missing extras digital signature: a localized header and
 * description, and a single OK button that closes the app with cleanup and
 * EXTRAS_DIGITAL_SIGNATURE_MISSING, the same code ExitCode reports.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.MVVM.Common;
using Installer.Services.ApplicationServices.AppCloser;
using System.Collections.Generic;
using System.Windows.Input;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.ErrorStageViewModelServices.ExceptionViewLoader.Loaders
{
    public class ExtrasDigitalSignatureMissing : IExceptionViewable
    {
        private readonly IAppCloser _appCloser;

        public ExtrasDigitalSignatureMissing(IAppCloser appCloser)
        {
            _appCloser = appCloser;
        }

        public string Header => Lang.ExceptionView_ExtrasDigitalSignatureErrorHeader;
        public string Description => Lang.ExceptionView_ExtrasDigitalSignatureErrorDescription;

        public Dictionary<string, ICommand> Buttons => new Dictionary<string, ICommand>
        {
            {
                Lang.Common_OkLabel,
                new RelayCommand(() => _appCloser.CloseApp(cleanUp: true, ExitCode))
            }
        };

        /// <summary>
        /// Read both by the OK button and by ExceptionViewLoader, which copies it into the model
        /// and passes it to the exit code selector for the description text.
        /// </summary>
        public WinExitCodes ExitCode => WinExitCodes.EXTRAS_DIGITAL_SIGNATURE_MISSING;

        public HandledExceptionType HandledExceptionType => HandledExceptionType.ExtrasDigitalSignatureError;
    }
}
