/*
 * Builds the model for the error stage from a HandledExceptionType. GetLoadedExceptionModel picks
 * the first injected IExceptionViewable whose HandledExceptionType equals the requested one. It
 * copies that viewable's header, buttons and exit code into the model. GetFinalDescription adds
 * the exit code chosen by the app exit code selector to the viewable's description. If no viewable
 * matches or any step throws, the failure is logged and a generic installation-failed model with a
 * single OK button is returned instead.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.Core.Utilities.Logging;
using Installer.Models.InstallationStages;
using Installer.MVVM.Common;
using Installer.Services.ApplicationServices.AppCloser;
using Installer.Services.ApplicationServices.AppExitCodeSelector;
using Installer.Services.UserInterfaceServices.ViewModelServices.ErrorStageViewModelServices.ExceptionViewLoader.Loaders;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.ErrorStageViewModelServices.ExceptionViewLoader
{
    public class ExceptionViewLoader : IExceptionViewLoader
    {
        /// <summary>
        /// Searched in enumeration order on every call; if two entries share a
        /// HandledExceptionType, only the first one is ever used.
        /// </summary>
        private readonly IEnumerable<IExceptionViewable> _exceptionViewables;
        private readonly IAppCloser _appCloser;
        private readonly IAppExitCodeSelector _appExitCodeSelector;

        public ExceptionViewLoader(IEnumerable<IExceptionViewable> exceptionViewables, IAppCloser appCloser, IAppExitCodeSelector appExitCodeSelector)
        {
            _exceptionViewables = exceptionViewables ?? throw new ArgumentNullException(nameof(exceptionViewables));
            _appCloser = appCloser ?? throw new ArgumentNullException(nameof(appCloser));
            _appExitCodeSelector = appExitCodeSelector ?? throw new ArgumentNullException(nameof(appExitCodeSelector));
        }

        public ErrorStageModel GetLoadedExceptionModel(HandledExceptionType exceptionType)
        {
            try
            {
                // First throws InvalidOperationException when nothing matches, which lands in the
                // catch below and yields the fallback model.
                IExceptionViewable exceptionView = _exceptionViewables
                    .First(c => c.HandledExceptionType.Equals(exceptionType));

                // ExitCode holds the raw enum value, while the description shows the value
                // returned by the exit code selector, so the two can differ.
                return new ErrorStageModel
                {
                    Header = exceptionView.Header,
                    Description = GetFinalDescription(exceptionView),
                    Buttons = exceptionView.Buttons,
                    ExitCode = (int)exceptionView.ExitCode
                };
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }

            // The fallback leaves ExitCode unset, and its OK button closes the app with cleanup
            // and WinExitCodes.ERROR.
            return new ErrorStageModel
            {
                Header = Lang.ExceptionView_InstallationFailedHeader,
                Description = Lang.ExceptionView_InstallationFailedDescription,
                Buttons = new Dictionary<string, ICommand>() { { Lang.Common_OkLabel, new RelayCommand(() => _appCloser.CloseApp(true, WinExitCodes.ERROR)) } }
            };
        }

        private string GetFinalDescription(IExceptionViewable exceptionView)
        {
            string originalDescription = exceptionView.Description;
            int exitCode = _appExitCodeSelector.GetExitCode(exceptionView.ExitCode);

            // Example: the description "Disk full" with a selector result of 5 gives "Disk full",
            // a line break, the localized exit-code prefix, a space and "5.".
            return $"{originalDescription}\n{Lang.ExceptionView_InstallerExitCodePrefix} {exitCode}.";
        }
    }
}
