/*
 * Describes the error view for a failed driver type downgrade, keyed by DriverTypeDowngradeError.
 * Its first button opens a localized link in the browser and leaves the app running. The second
 * button closes the app with cleanup and the generic ERROR exit code.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.MVVM.Common;
using Installer.Services.ApplicationServices.AppCloser;
using Installer.Services.UserInterfaceServices.Helpers;
using System.Collections.Generic;
using System.Windows.Input;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.ErrorStageViewModelServices.ExceptionViewLoader.Loaders
{
    public class DowngradeDriverTypeFailed : IExceptionViewable
    {
        private readonly IAppCloser _appCloser;
        private readonly IBrowserLinkOpener _browserLinkOpener;

        public DowngradeDriverTypeFailed(IAppCloser appCloser, IBrowserLinkOpener browserLinkOpener)
        {
            _appCloser = appCloser;
            _browserLinkOpener = browserLinkOpener;
        }

        public string Header => Lang.ExceptionView_DriverTypeDowngradeFailedHeader;
        public string Description => Lang.ExceptionView_DriverTypeDowngradeFailedDescription;

        /// <summary>
        /// Recreated on every read. The link button does not close the app, so the view stays up
        /// until the close button is used.
        /// </summary>
        public Dictionary<string, ICommand> Buttons => new Dictionary<string, ICommand>
        {
            {
                Lang.InventedName_IntelGraphicsDchDriversLabel,
                new RelayCommand(() => _browserLinkOpener.OpenLinkInBrowser(Lang.Link_IntelGraphicsDchDrivers))
            },
            {
                Lang.Common_CloseLabel,
                new RelayCommand(() => _appCloser.CloseApp(cleanUp: true, ExitCode))
            }
        };

        public WinExitCodes ExitCode => WinExitCodes.ERROR;

        public HandledExceptionType HandledExceptionType => HandledExceptionType.DriverTypeDowngradeError;
    }
}
