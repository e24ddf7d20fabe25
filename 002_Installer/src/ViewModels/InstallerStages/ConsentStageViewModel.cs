using Autofac;
using Installer.Core.Models.Enums;
using Installer.Models;
using Installer.Models.Enums;
using Installer.Models.InstallationStages;
using Installer.MVVM.Common;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;
using Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers.IdcaConsentApprovalDefiner;
using Installer.Services.UserInterfaceServices.ViewModelServices.ConsentStageViewModelServices.ConsentStageModelSetter;
using Installer.Services.UserInterfaceServices.ViewModelServices.ConsentStageViewModelServices.ConsentStageModelSetter.Setters;
using Installer.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Installer.ViewModels.InstallerStages
{
    /// <summary>
    /// View model connection for the <see cref="Stages.ConsentStage"/>, managing its data.
    /// </summary>
    public class ConsentStageViewModel : BaseViewModel
    {
        #region Private Members

        /// <summary>
        /// Only the constructor that takes components assigns this field, so it is null for a view
        /// model built with the consent type alone.
        /// </summary>
        private readonly ICollection<IComponent> _components;

        private ConsentStageModel _consentStageModel;

        /// <summary>
        /// This flag is shared state: both accept and decline write it before the next stage is
        /// built, so that stage can read the user's answer.
        /// </summary>
        private readonly IIdcaConsentApprovalLocalDefiner _consentApprovalLocalDefiner =
            ContainerConfig.Container.Resolve<IIdcaConsentApprovalLocalDefiner>();

        private readonly IDetailsBtnSetter _detailsBtnSetter = ContainerConfig.Container.Resolve<IDetailsBtnSetter>();

        private readonly IConsentStageModelSetter _consentStageModelSetter = ContainerConfig.Container.Resolve<IConsentStageModelSetter>();

        #endregion //Private Members


        #region ctor

        /// <summary>
        /// Constructor for the <see cref="ConsentStageViewModel"/> object.
        /// Initializes commands and subscribes them to delegates that are invoked after they are used..
        /// </summary>
        public ConsentStageViewModel(ConsentType consentType)
        {
            _consentStageModel = new ConsentStageModel(consentType);
            // The setter fills the new model first, so the commands and bindings created below
            // start from a fully populated model.
            _consentStageModelSetter.Set(_consentStageModel);

            // Without a component list, both answers lead to the driver preparation stage.
            AcceptCmd = new AsyncCommand(AcceptConsentAndStartPreparingDriverStageAsync);
            DeclineCmd = new AsyncCommand(DeclineConsentAndStartPreparingDriverStageAsync);
            DetailsBtnCmd = new RelayCommand(SetDetailsBtn);
            EnableAcceptBtnCmd = new RelayCommand(EnableAcceptBtn);

            // This constructor marks the pre-install bar step, while the one with components marks
            // Setup.
            AssignedBarStepType = LoadingBarStepType.PreInstall;
        }

        public ConsentStageViewModel(ConsentType consentType, ICollection<IComponent> components)
        {
            _consentStageModel = new ConsentStageModel(consentType);
            _consentStageModelSetter.Set(_consentStageModel);

            // A null list is rejected at once, so the installation path always has a collection to
            // search for the support component.
            _components = components ?? throw new ArgumentNullException(nameof(components));

            // With a component list, both answers lead straight to installation, and the answer
            // also toggles the support component's selection.
            AcceptCmd = new AsyncCommand(AcceptConsentAndStartInstallationAsync);
            DeclineCmd = new AsyncCommand(DeclineConsentAndStartInstallationAsync);
            DetailsBtnCmd = new RelayCommand(SetDetailsBtn);
            EnableAcceptBtnCmd = new RelayCommand(EnableAcceptBtn);

            AssignedBarStepType = LoadingBarStepType.Setup;
        }

        #endregion //ctor

        #region Properties

        public override LoadingBarStepType AssignedBarStepType { get; }

        /// <summary>
        /// <see cref="ICommand"/> command that is responsible for proceeding with driver operation
        /// (download/install/update/uninstall) after the user clicks the Accept button.
        /// </summary>
        public ICommand AcceptCmd { get; }

        /// <summary>
        /// <see cref="ICommand"/> command that is responsible for proceeding without the consent after the user clicks the Decline button.
        /// </summary>
        public ICommand DeclineCmd { get; }

        /// <summary>
        /// <see cref="ICommand"/> command that is responsible for showing the details button after the user clicks the
        /// Show Details button.
        /// </summary>
        public ICommand DetailsBtnCmd { get; }

        /// <summary>
        /// <see cref="ICommand"/> command that is responsible for being called after all devices are scanned and are 
        /// ready to show driver download/update/downgrade/install/uninstall consent to the user.
        /// </summary>
        public ICommand EnableAcceptBtnCmd { get; }
        #endregion //Commands


        #region Gui Info

        /// <summary>
        /// The content of this property is displayed in the header of <see cref="Stages.ConsentStage"/>.
        /// </summary>
        public string ConsentHeader
        {
            get => _consentStageModel.ConsentHeader ?? string.Empty;
            set
            {
                _consentStageModel.ConsentHeader = value;
                OnPropertyChanged(nameof(ConsentHeader));
            }
        }

        /// <summary>
        /// The consent text currently displayed on the consent screen.
        /// </summary>
        public string ActualConsentText
        {
            get => _consentStageModel.ActualConsentText;
            set
            {
                _consentStageModel.ActualConsentText = value;
                OnPropertyChanged(nameof(ActualConsentText));
            }
        }


        /// <summary>
        /// The content of this property is displayed on the details button in the <see cref="Stages.ConsentStage"/>.
        /// </summary>
        public string DetailsBtnText
        {
            get => _consentStageModel.DetailsBtnText;
            set
            {
                _consentStageModel.DetailsBtnText = value;
                OnPropertyChanged(nameof(DetailsBtnText));
            }
        }

        /// <summary>
        /// The property responsible for changing the visibility of the Show Details button.
        /// If it is set to true then the button changes to Hide Detail.
        /// </summary>
        public bool IsShowDetailsBtnVisible
        {
            get => _consentStageModel.IsShowDetailsBtnVisible;
            set
            {
                _consentStageModel.IsShowDetailsBtnVisible = value;
                OnPropertyChanged(nameof(IsShowDetailsBtnVisible));
            }
        }

        /// <summary>
        /// The property is responsible for the availability of the accept button, setting it to false will
        /// change the color of the button to gray and disable it.
        /// </summary>
        public bool IsAcceptBtnEnabled
        {
            get => _consentStageModel.IsAcceptBtnEnabled;
            set
            {
                _consentStageModel.IsAcceptBtnEnabled = value;
                OnPropertyChanged(nameof(IsAcceptBtnEnabled));
            }
        }

        #endregion //Gui Info


        #region Commands delegates

        /// <summary>
        /// Handles transition to displaying the <see cref="Stages.PreparingDriversStage"/> after the consent has been answered.
        /// </summary>
        private static async Task StartPreparingDriverStageAsync()
        {
            // The next view model is built on a worker thread so its construction does not block
            // the UI; ConfigureAwait(false) means the display call that follows may run off the UI
            // thread.
            var preparingDriverStageViewModel = await Task.Run(() => new PreparingDriversStageViewModel()).ConfigureAwait(false);

            await SingletonBase<MainWindowViewModel>.Instance.DisplayStageAsync(preparingDriverStageViewModel).ConfigureAwait(true);
        }

        /// <summary>
        /// Handles transition to displaying the <see cref="Stages.ProgressBarStage"/> after the consent has been
        /// answered by the user and the driver operation has been initialized.
        /// </summary>
        private async Task StartInstallationAsync()
        {
            // The device list and the components collection are handed to the progress stage
            // together, so a change to IsSelected made just before this call is visible there.
            var deviceOperationViewModel = await Task.Run(() =>
                new ProgressBarViewModel(
                    ContainerConfig.Container.Resolve<Core.Services.Collectors.DeviceBundleCollector.IDeviceBundleCollector>()
                        .DisplayAndAudioDevicesSupportedByInstaller,
                    DeviceOperationType.Update,
                    _components)).ConfigureAwait(false);

            await SingletonBase<MainWindowViewModel>.Instance.DisplayStageAsync(deviceOperationViewModel).ConfigureAwait(true);
        }

        /// <summary>
        /// Indicates that the consent was accepted by the user.
        /// Sets the appropriate value to the property and moves to the <see cref="Stages.PreparingDriversStage"/>.
        /// </summary>
        private async Task AcceptConsentAndStartPreparingDriverStageAsync()
        {
            _consentApprovalLocalDefiner.IsLocalConsentAccepted = true;
            await StartPreparingDriverStageAsync().ConfigureAwait(true);
        }

        /// <summary>
        /// Indicates that the consent was declined by the user.
        /// Sets the appropriate value to the property and moves to the <see cref="Stages.PreparingDriversStage"/>.
        /// </summary>
        private async Task DeclineConsentAndStartPreparingDriverStageAsync()
        {
            _consentApprovalLocalDefiner.IsLocalConsentAccepted = false;
            await StartPreparingDriverStageAsync().ConfigureAwait(true);
        }

        /// <summary>
        /// Indicates that the consent was accepted by the user.
        /// Accepts the consent value and starts the installation of drivers on all displayed devices.
        /// </summary>
        private async Task AcceptConsentAndStartInstallationAsync()
        {
            _consentApprovalLocalDefiner.IsLocalConsentAccepted = true;
            // Only the first component that implements IIdcaComponent is used; if there is none,
            // the flag is stored and installation still goes ahead.
            var component = _components?.FirstOrDefault(static c => c is IIdcaComponent);

            if (_components is not null)
            {
                if (component is IIdcaComponent idcaComponent)
                {
                    idcaComponent.IsSelected = true;
                }
            }

            await StartInstallationAsync().ConfigureAwait(true);
        }

        /// <summary>
        /// Indicates that the consent was declined by the user.
        /// Declines consent value and starts the installation of drivers on all displayed devices.
        /// </summary>
        private async Task DeclineConsentAndStartInstallationAsync()
        {
            // Declining clears IsSelected as well, so a selection made earlier does not survive
            // the user's refusal.
            _consentApprovalLocalDefiner.IsLocalConsentAccepted = false;
            var component = _components?.FirstOrDefault(static c => c is IIdcaComponent);

            if (_components is not null)
            {
                if (component is IIdcaComponent idcaComponent)
                {
                    idcaComponent.IsSelected = false;
                }
            }

            await StartInstallationAsync().ConfigureAwait(true);
        }

        /// <summary>
        /// Sets the proper content of displayed stage and toggles the Show Details button from Show Details to Hide Details and vice versa.
        /// </summary>
        private void SetDetailsBtn()
        {
            // The setter toggles several model fields at once, so every bound property is
            // re-announced afterwards because the setter itself raises no notifications.
            _detailsBtnSetter.Set(_consentStageModel);

            OnPropertyChanged(nameof(ConsentHeader));
            OnPropertyChanged(nameof(ActualConsentText));
            OnPropertyChanged(nameof(DetailsBtnText));
            OnPropertyChanged(nameof(IsShowDetailsBtnVisible));
            OnPropertyChanged(nameof(IsAcceptBtnEnabled));
        }

        /// <summary>
        /// Method informing about finishing the searching of drivers and setting the variable that determines
        /// the accessibility of accept button to true which allows the user to start driver operations.
        /// </summary>
        private void EnableAcceptBtn() => IsAcceptBtnEnabled = true;

        #endregion Commands delegates
    }
}
