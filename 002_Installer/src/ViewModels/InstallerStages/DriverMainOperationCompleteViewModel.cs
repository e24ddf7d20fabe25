using Autofac;
using Installer.Core.Models.Enums;
using Installer.Models.Enums;
using Installer.Models.InstallationStages;
using Installer.MVVM.Common;
using Installer.Services.ApplicationServices.AppCloser;
using Installer.Services.UserInterfaceServices.Helpers;
using Installer.Services.UserInterfaceServices.ViewModelServices.DriverMainOperationCompleteViewModelServices.OperationCompleteDescriptionCreator;
using Installer.Services.UserInterfaceServices.ViewModelServices.DriverMainOperationCompleteViewModelServices.OperationCompleteHeaderCreator;
using Installer.Utilities;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.ViewModels.InstallerStages
{
    /// <summary>
    /// View model connection for the DriverMainOperationComplete, managing its data.
    /// </summary>
    public class DriverMainOperationCompleteViewModel : BaseViewModel, Interfaces.IStageWithTasksBeforeDisplaying
    {
        #region Private Members

        private readonly OperationCompleteModel _driverMainOperationCompleteModel;

        /// <summary>
        /// Marks the final step of the loading bar for this stage.
        /// </summary>
        public override LoadingBarStepType AssignedBarStepType => LoadingBarStepType.Done;

        private readonly IAppCloser _appCloser = ContainerConfig.Container.Resolve<IAppCloser>();

        private readonly IOperationCompleteHeaderCreator _operationCompleteHeaderCreator =
            ContainerConfig.Container.Resolve<IOperationCompleteHeaderCreator>();

        private readonly IOperationCompleteDescriptionCreator _operationCompleteDescriptionCreator =
            ContainerConfig.Container.Resolve<IOperationCompleteDescriptionCreator>();

        private readonly IBrowserLinkOpener _browserLinkOpener = ContainerConfig.Container.Resolve<IBrowserLinkOpener>();

        #endregion //Private Members


        #region ctor

        /// <summary>
        /// Constructor for the <see cref="DriverMainOperationCompleteViewModel"/> object.
        /// Initializes commands and subscribes them to delegates that are invoked after they are used.
        /// </summary>
        public DriverMainOperationCompleteViewModel(DeviceOperationType deviceOperationType, bool rebootRequired)
        {
            _driverMainOperationCompleteModel = new OperationCompleteModel();
            DeviceOperationType = deviceOperationType;
            // This goes through the property setter, so it raises PropertyChanged; that is
            // harmless in the constructor because nothing is bound yet.
            IsRebootRequired = rebootRequired;

            InitializeCommands();
        }

        #endregion //ctor


        #region Properties

        public DeviceOperationType DeviceOperationType { get; }

        /// <summary>
        /// <see cref="IRelayCommand"/> command that is responsible for reboot the OS after the user clicks the Reboot button.
        /// </summary>
        public IRelayCommand RebootCmd { get; private set; }

        /// <summary>
        /// <see cref="AsyncCommand"/> command that is responsible for handling the update process after the driver installation.
        /// </summary>
        public IAsyncCommand UpdateCmd { get; private set; }

        /// <summary>
        /// <see cref="AsyncCommand"/> command that is responsible for closing the app after the user clicks the Finish button.
        /// </summary>
        public IAsyncCommand CloseWhenCompleteCmd { get; private set; }

        /// <summary>
        /// <see cref="AsyncCommand{object}"/> command that is responsible for opening a link in the browser.
        /// </summary>
        public IAsyncCommand<object> OpenLinkInBrowserUninstallCompleteCmd { get; private set; }

        #endregion //Commands


        #region Gui Info

        /// <summary>
        /// The content of this property will be displayed in the header of the DriverMainOperationCompleteStage.
        /// </summary>
        public string OperationCompleteHeader
        {
            get => _driverMainOperationCompleteModel.OperationCompleteHeader ?? string.Empty;
            set
            {
                _driverMainOperationCompleteModel.OperationCompleteHeader = value;
                OnPropertyChanged(nameof(OperationCompleteHeader));
            }
        }


        /// <summary>
        /// The content of this property will be displayed in the description of the DriverMainOperationCompleteStage.
        /// </summary>
        public string OperationCompleteDescription
        {
            get => _driverMainOperationCompleteModel.OperationCompleteDescription ?? string.Empty;
            set
            {
                _driverMainOperationCompleteModel.OperationCompleteDescription = value;
                OnPropertyChanged(nameof(OperationCompleteDescription));
            }
        }


        /// <summary>
        /// This bool property informs whether the Reboot button should be displayed on the DriverMainOperationCompleteStage.
        /// </summary>
        public bool IsRebootRequired
        {
            get => _driverMainOperationCompleteModel.IsRebootRequired;
            set
            {
                _driverMainOperationCompleteModel.IsRebootRequired = value;
                OnPropertyChanged(nameof(IsRebootRequired));
            }
        }


        /// <summary>
        /// This bool property informs whether the download center hyperlink should be displayed on
        /// the DriverMainOperationCompleteStage.
        /// </summary>
        public bool IsIntelDownloadCenterVisible
        {
            get => _driverMainOperationCompleteModel.IsIntelDownloadCenterVisible;
            set
            {
                _driverMainOperationCompleteModel.IsIntelDownloadCenterVisible = value;
                OnPropertyChanged(nameof(IsIntelDownloadCenterVisible));
            }
        }


        /// <summary>
        /// This bool property informs whether the Update button should be displayed on the DriverMainOperationCompleteStage.
        /// </summary>
        public bool IsUpdateBtnVisible
        {
            get => _driverMainOperationCompleteModel.IsUpdateBtnVisible;
            set
            {
                _driverMainOperationCompleteModel.IsUpdateBtnVisible = value;
                OnPropertyChanged(nameof(IsUpdateBtnVisible));
            }
        }

        /// <summary>
        /// <see cref="IEnumerable{T}"/> containing the tasks that will be performed before the stage will be displayed.
        /// </summary>
        public IEnumerable<Func<Task>> BeforeDisplayingTasksAsync
        {
            get
            {
                // The header, description and button flags are computed here instead of in the
                // constructor, so the stage is filled in before it is shown.
                yield return SetModelAsync;
            }
        }

        #endregion //GUI Info


        #region Delegates

        /// <summary>
        /// A new update stage view model is constructed on the calling thread each time the button
        /// is pressed.
        /// </summary>
        private static Task UpdateAsync() => SingletonBase<MainWindowViewModel>.Instance.DisplayStageAsync(new UpdateInstallationStageViewModel());


        /// <summary>
        /// This method gets triggered when the user clicks the link in the uninstall complete description.
        /// The method for opening the link in the browser.
        /// </summary>
        private Task OpenLinkInBrowserAfterUninstallAsync(object link) => Task.Run(() => _browserLinkOpener.OpenLinkInBrowser(link));


        /// <summary>
        /// Subscribed to the <see cref="RebootCmd"/> command, closes the app and requests a system reboot.
        /// </summary>
        private void Reboot() => _appCloser.CloseApp(true, WinExitCodes.REBOOT_REQUIRED, true);

        #endregion //Delegates

        private void InitializeCommands()
        {
            RebootCmd = new RelayCommand(Reboot);
            UpdateCmd = new AsyncCommand(UpdateAsync);
            CloseWhenCompleteCmd = new AsyncCommand(
                () => SingletonBase<MainWindowViewModel>.Instance.CloseWhenCompleteAsync(DeviceOperationType, IsRebootRequired));
            OpenLinkInBrowserUninstallCompleteCmd = new AsyncCommand<object>(OpenLinkInBrowserAfterUninstallAsync);
        }

        /// <summary>
        /// Runs on a worker thread and sets bound properties from there, relying on WPF to marshal
        /// scalar property change notifications.
        /// </summary>
        private Task SetModelAsync() => Task.Run(() =>
        {
            OperationCompleteHeader = _operationCompleteHeaderCreator.GetHeader(DeviceOperationType);
            OperationCompleteDescription = _operationCompleteDescriptionCreator.GetDescription(DeviceOperationType, IsRebootRequired);

            switch (DeviceOperationType)
            {
                case DeviceOperationType.Update:
                    // Update is offered only after an installation that needs no reboot; when a
                    // reboot is required, only the reboot path is offered.
                    if (!IsRebootRequired)
                    {
                        IsUpdateBtnVisible = true;
                    }

                    break;

                // Any other operation type leaves both extra controls hidden.
                case DeviceOperationType.Uninstallation:
                    IsIntelDownloadCenterVisible = true;
                    break;
            }
        });
    }

}
