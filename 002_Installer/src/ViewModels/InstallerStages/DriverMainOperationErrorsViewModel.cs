/*
 * Backs the page shown after a main driver operation fails. An injected creator builds the error
 * model from the operation type and, when one is given, a Windows API error code, and the bound
 * properties read and write that model. Commands let the user open two support links in the
 * browser, open the log file, restart with automatic install, or close the app. When the automatic
 * reboot reports failure, the main window replaces this page with a fatal error stage.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using Autofac;
using Installer.Core.Models.Enums;
using Installer.Models.Enums;
using Installer.MVVM.Common;
using Installer.Services.ApplicationServices.AppCloser;
using Installer.Services.UserInterfaceServices.Helpers;
using Installer.Services.UserInterfaceServices.ViewModelServices.DriverMainOperationsErrorsViewModelServices;
using Installer.Utilities;

namespace Installer.ViewModels.InstallerStages
{
    public class DriverMainOperationErrorsViewModel : BaseViewModel
    {
        private readonly Models.InstallationStages.OperationErrorsModel _driverMainOperationErrorsModel;

        /// <summary>
        /// These services are resolved from the container during field initialization, which runs
        /// before either constructor body, so both constructors can already bind _logFileOpener and
        /// call _errorModelCreator.
        /// </summary>
        private readonly IErrorModelCreator _errorModelCreator = ContainerConfig.Container.Resolve<IErrorModelCreator>();
        private readonly IAutoRebootDefiner _autoRebootDefiner = ContainerConfig.Container.Resolve<IAutoRebootDefiner>();
        private readonly IAppCloser _appCloser = ContainerConfig.Container.Resolve<IAppCloser>();
        private readonly IBrowserLinkOpener _browserLinkOpener = ContainerConfig.Container.Resolve<IBrowserLinkOpener>();
        private readonly ILogFileOpener _logFileOpener = ContainerConfig.Container.Resolve<ILogFileOpener>();

        /// <summary>
        /// Used when a Windows API error code is available, and the creator receives it together
        /// with the operation type. The commands are the same as in the other constructor; only the
        /// model-creation call differs.
        /// </summary>
        public DriverMainOperationErrorsViewModel(DeviceOperationType deviceOperationType, int winApiErrorCode)
        {
            OpenIntelCustomerSupportInBrowserCmd = new AsyncCommand(OpenIntelCustomerSupportInBrowserAsync);
            OpenIntelGraphicsWindowsDchDriversInBrowserCmd = new AsyncCommand(OpenIntelGraphicsWindowsDchDriversInBrowserAsync);
            OpenLogInNotepadCmd = new AsyncCommand(_logFileOpener.OpenLogFileAsync);
            RestartWithAutoInstallCmd = new AsyncCommand(ExecuteAutoRebootAsync);
            CloseAppCmd = new RelayCommand(CloseApp);

            _driverMainOperationErrorsModel = _errorModelCreator.CreateErrorModel(deviceOperationType, winApiErrorCode);
        }
        
        /// <summary>
        /// Variant without an error code; the creator's single-argument overload builds the model.
        /// </summary>
        public DriverMainOperationErrorsViewModel(DeviceOperationType deviceOperationType)
        {
            OpenIntelCustomerSupportInBrowserCmd = new AsyncCommand(OpenIntelCustomerSupportInBrowserAsync);
            OpenIntelGraphicsWindowsDchDriversInBrowserCmd = new AsyncCommand(OpenIntelGraphicsWindowsDchDriversInBrowserAsync);
            OpenLogInNotepadCmd = new AsyncCommand(_logFileOpener.OpenLogFileAsync);
            RestartWithAutoInstallCmd = new AsyncCommand(ExecuteAutoRebootAsync);
            CloseAppCmd = new RelayCommand(CloseApp);

            _driverMainOperationErrorsModel = _errorModelCreator.CreateErrorModel(deviceOperationType);
        }

        public IAsyncCommand OpenIntelCustomerSupportInBrowserCmd { get; private set; }

        public IAsyncCommand OpenIntelGraphicsWindowsDchDriversInBrowserCmd { get; private set; }

        public IAsyncCommand OpenLogInNotepadCmd { get; private set; }

        public IAsyncCommand RestartWithAutoInstallCmd { get; private set; }

        public IRelayCommand CloseAppCmd { get; private set; }

        /// <summary>
        /// The getter returns an empty string in place of a null header, so the binding never
        /// receives null. The setter writes through to the model and raises the change
        /// notification.
        /// </summary>
        public string OperationErrorsHeader
        {
            get
            {
                return _driverMainOperationErrorsModel.OperationErrorsHeader ?? string.Empty;
            }
            set
            {
                _driverMainOperationErrorsModel.OperationErrorsHeader = value;
                OnPropertyChanged(nameof(OperationErrorsHeader));
            }
        }

        public string OperationDescription
        {
            get
            {
                return _driverMainOperationErrorsModel.OperationDescription ?? string.Empty;
            }
            set
            {
                _driverMainOperationErrorsModel.OperationDescription = value;
                OnPropertyChanged(nameof(OperationDescription));
            }
        }

        public bool IsRebootWithAutoInstallButtonVisible
        {
            get
            {
                return _driverMainOperationErrorsModel.IsRebootWithAutoInstallButtonVisible;
            }
            set
            {
                _driverMainOperationErrorsModel.IsRebootWithAutoInstallButtonVisible = value;
                OnPropertyChanged(nameof(IsRebootWithAutoInstallButtonVisible));
            }
        }

        public override LoadingBarStepType AssignedBarStepType
        {
            get
            {
                return LoadingBarStepType.None;
            }
        }

        /// <summary>
        /// Each read returns a new dictionary that pairs key "1" with the customer support command
        /// and key "2" with the graphics DCH drivers command.
        /// </summary>
        public Dictionary<string, ICommand> InstallationFailedMessage_LinkValues
        {
            get
            {
                return new Dictionary<string, ICommand>
                {
                    { "1", OpenIntelCustomerSupportInBrowserCmd },
                    { "2", OpenIntelGraphicsWindowsDchDriversInBrowserCmd }
                };
            }
        }

        /// <summary>
        /// The browser call runs on a thread pool task, so the command gets an awaitable task and
        /// the calling thread is not held while the link opens.
        /// </summary>
        private Task OpenIntelCustomerSupportInBrowserAsync()
        {
            return Task.Run(() =>
            {
                _browserLinkOpener.OpenLinkInBrowser(Core.Resources.Languages.Lang.Link_IntelDriverSupportAssistant);
            });
        }

        private Task OpenIntelGraphicsWindowsDchDriversInBrowserAsync()
        {
            return Task.Run(() =>
            {
                _browserLinkOpener.OpenLinkInBrowser(Core.Resources.Languages.Lang.Link_IntelGraphicsDchDrivers);
            });
        }

        /// <summary>
        /// Requests cleanup and passes the ERROR exit code to the app closer.
        /// </summary>
        private void CloseApp()
        {
            _appCloser.CloseApp(cleanUp: true,
                                exitCode: WinExitCodes.ERROR);
        }

        /// <summary>
        /// The definer returns false when the reboot did not happen, and only then is the fatal
        /// error stage built and displayed. On success, nothing else runs here.
        /// </summary>
        private async Task ExecuteAutoRebootAsync()
        {
            bool successfullyAutoRebooted = await _autoRebootDefiner.ExecuteAutoRebootAsync().ConfigureAwait(false);

            if (!successfullyAutoRebooted)
            {
                // The error stage is constructed on a thread pool task. ConfigureAwait(true) then
                // resumes on the captured context before the stage is handed to the main window.
                ErrorStageViewModel fatalErrorViewModel = await Task.Run(() =>
                {
                    return new ErrorStageViewModel(HandledExceptionType.FatalError);
                }).ConfigureAwait(true);

                await MainWindowViewModel.Instance.DisplayStageAsync(fatalErrorViewModel).ConfigureAwait(true);
            }
        }
    }
}
