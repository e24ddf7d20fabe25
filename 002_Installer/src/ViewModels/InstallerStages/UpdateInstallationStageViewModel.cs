/*
 * View model for the update and installation stage. Before display it loads the displayable
 * components into AvailableSetupComponents, builds the description text, and then decides whether
 * the custom-installation button is shown. The button check reads the filled collection, so it
 * must run after InitializeExtrasAsync when the caller runs the tasks in sequence. Component
 * commands pass the clicked item together with the whole list to the injected services for
 * checkbox switching and link opening. Other commands toggle between normal and custom view, and
 * on start a selector picks the next stage. The displayed state is kept in an UpdateModel.
 */
using Autofac;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;
using Installer.ViewModels.InstallerStages.Interfaces;
using Installer.Models.Enums;
using Installer.Models.StageHelpers;
using Installer.Models.ServiceModels;
using Installer.Models.InstallationStages;
using Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices;
using Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.CustomInstallationSubView;
using Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.CustomInstallationSubView.DisplayableComponentsListCreator;
using Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.ComponentsDescriptionCreator;
using Installer.MVVM.Common;

using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Windows.Input;

namespace Installer.ViewModels.InstallerStages
{
    public class UpdateInstallationStageViewModel : BaseViewModel, IStageWithTasksBeforeDisplaying
    {
        /// <summary>
        /// Dependency injection
        /// </summary>
        private readonly IComponentListCheckboxSelector _componentListCheckboxSelector = ContainerConfig.Container.Resolve<IComponentListCheckboxSelector>();

        /// <summary>
        /// Dependency injection
        /// </summary>
        private readonly IComponentLinkOpener _componentLinkOpener = ContainerConfig.Container.Resolve<IComponentLinkOpener>();

        /// <summary>
        /// Dependency injection
        /// </summary>
        private readonly IComponentsDescriptionCreator _componentsDescriptionCreator = ContainerConfig.Container.Resolve<IComponentsDescriptionCreator>();

        /// <summary>
        /// Dependency injection
        /// </summary>
        private readonly IDisplayableComponentsListCreator _displayableComponentsListCreator = ContainerConfig.Container.Resolve<IDisplayableComponentsListCreator>();

        /// <summary>
        /// Dependency injection
        /// </summary>
        private readonly ICustomButtonVisibilityDefiner _customButtonVisibilityDefiner = ContainerConfig.Container.Resolve<ICustomButtonVisibilityDefiner>();

        /// <summary>
        /// Dependency injection
        /// </summary>
        private readonly IViewOnInstallStartSelector _viewOnInstallStartSelector = ContainerConfig.Container.Resolve<IViewOnInstallStartSelector>();
        /// <summary>
        /// Backing store for the bound properties; the setters below write here and then raise
        /// PropertyChanged.
        /// </summary>
        private readonly UpdateModel _updateInstallationStageModel;

        #region <----- Properties area start ----->

        public override LoadingBarStepType AssignedBarStepType => LoadingBarStepType.Install;

        /// <summary>
        /// Starts empty and is filled by InitializeExtrasAsync. The commands and the start selector
        /// all work on this same instance.
        /// </summary>
        public TrulyObservableCollection<IDisplayableComponent> AvailableSetupComponents { get; } = new TrulyObservableCollection<IDisplayableComponent>(new List<IDisplayableComponent>());

        public bool IsCustomInstallationButtonVisible
        {
            get => _updateInstallationStageModel.IsCustomInstallationButtonVisible;
            set
            {
                _updateInstallationStageModel.IsCustomInstallationButtonVisible = value;
                OnPropertyChanged(nameof(IsCustomInstallationButtonVisible));
            }
        }

        /// <summary>
        /// SwitchViewBetweenCustomAndNormalInstallationCmd flips this flag; the initial value comes
        /// from UpdateModel.
        /// </summary>
        public bool IsSetupComponentsListVisible
        {
            get => _updateInstallationStageModel.IsSetupComponentsListVisible;
            set
            {
                _updateInstallationStageModel.IsSetupComponentsListVisible = value;
                OnPropertyChanged(nameof(IsSetupComponentsListVisible));
            }
        }

        public string Description
        {
            get => _updateInstallationStageModel.Description ?? string.Empty;
            set
            {
                _updateInstallationStageModel.Description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        public ICommand OpenSetupComponentLinkInBrowserCmd { get; }

        public ICommand SwitchCheckBoxStateCmd { get; }

        public ICommand SwitchCheckBoxStateFromTextBlockCmd { get; }

        public ICommand SwitchViewBetweenCustomAndNormalInstallationCmd { get; }

        public ICommand StartCmd { get; }

        public ICommand CloseAppCmd { get; }

        /// <summary>
        /// The yield order is the run order a sequential caller follows: components, then
        /// description, then the button check that needs the components.
        /// </summary>
        public IEnumerable<Func<Task>> BeforeDisplayingTasksAsync
        {
            get
            {
                yield return InitializeExtrasAsync;
                yield return InitializeUpdateDescriptionAsync;
                yield return InitializeCustomButtonAsync;
            }
        }

        #endregion <----- Properties area end ----->



        #region <----- Constructors area start ----->

        public UpdateInstallationStageViewModel() 
        {
            _updateInstallationStageModel = new UpdateModel();

            StartCmd = new AsyncCommand(StartAsync);
            CloseAppCmd = new AsyncCommand<object>((obj) => MainWindowViewModel.Instance.CloseAppAsync(obj));

            // Each component command wraps the clicked item and the full list in a
            // ComponentListInfo, so the service receives both together.
            OpenSetupComponentLinkInBrowserCmd = new RelayCommand<IDisplayableComponent>(
                ((IDisplayableComponent currComp) => _componentLinkOpener.OpenComponentLink(new ComponentListInfo(AvailableSetupComponents, currComp))));

            SwitchCheckBoxStateCmd = new RelayCommand<IDisplayableComponent>(
                ((IDisplayableComponent currComp) => _componentListCheckboxSelector.SwitchCheckBoxState(new ComponentListInfo(AvailableSetupComponents, currComp))));

            SwitchCheckBoxStateFromTextBlockCmd = new RelayCommand<IDisplayableComponent>(
                (IDisplayableComponent currComp) => _componentListCheckboxSelector.SwitchCheckBoxStateFromTextBlock(new ComponentListInfo(AvailableSetupComponents, currComp)));

            SwitchViewBetweenCustomAndNormalInstallationCmd = new RelayCommand(SwitchViewBetweenCustomAndNormalInstallation);
        }

        #endregion <----- Constructors area end ----->


        #region <----- Events area start ----->

        /// <summary>
        /// The selector receives the list with the user's current checkbox states and returns the
        /// stage to display next.
        /// </summary>
        private async Task StartAsync()
        {
            var nextView = _viewOnInstallStartSelector.Select(AvailableSetupComponents);

            await MainWindowViewModel.Instance.DisplayStageAsync(nextView).
                ConfigureAwait(true);
        }

        private async Task InitializeExtrasAsync()
        {
            // The task starts here and is awaited in the foreach header. ConfigureAwait(true)
            // makes the Add calls run back on the calling context.
            var sourceComponents = _displayableComponentsListCreator.CreateAsync().
                ConfigureAwait(true);

            //this must be done in main thread, otherwise we will get 'The calling
            //thread cannot access this object because a different thread owns it'.
            //That's because UI elements have Automation Peer StandardViewProperties
            //instantiated in constructors, which is by default assigned to calling
            //thread by PresentationSource class
            foreach (IDisplayableComponent component in await sourceComponents)
                AvailableSetupComponents.Add(component);
        }

        private async Task InitializeUpdateDescriptionAsync()
        {
            // This resumes on the calling context, so the Description setter raises
            // PropertyChanged there.
            string description = await _componentsDescriptionCreator.CreateAsync().
                ConfigureAwait(true);

            Description = description;
        }

        private async Task InitializeCustomButtonAsync()
        {
            // IsVisible enumerates AvailableSetupComponents on a thread-pool thread and returns
            // false instead of throwing. With ConfigureAwait(false), the setter below may run off
            // the UI thread.
            bool isVisible = await Task.Run(() => _customButtonVisibilityDefiner.IsVisible(AvailableSetupComponents)).
                ConfigureAwait(false);

            IsCustomInstallationButtonVisible = isVisible;
        }

        private void SwitchViewBetweenCustomAndNormalInstallation()
        {
            // Each call flips the flag, so two clicks return to the view shown before.
            IsSetupComponentsListVisible = !IsSetupComponentsListVisible;
        }

        #endregion <----- Events area end ----->
    }
}
