/*
 * Runs the installer's main window: it holds the current and previous stage view models, turns
 * each stage's loading-bar step into a visibility flag and four step flags kept in the window
 * model, and picks the exit code when the window closes. DisplayStageAsync awaits a stage's
 * before-display tasks, sets the version text for error stages, makes the stage current and then
 * awaits its after-display tasks. CloseAppAsync chooses by stage type: a completed-operation stage
 * goes through CloseWhenCompleteAsync, a progress stage asks the user to confirm first, and any
 * other stage closes with CLOSED_BY_USER.
 */
using Autofac;
using Installer.Core.Helpers;
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Utilities.Logging;
using Installer.Models;
using Installer.Models.Enums;
using Installer.MVVM.Common;
using Installer.Services.ApplicationServices.AppCloser;
using Installer.Services.ApplicationServices.AppStartupPreparer.Helpers;
using Installer.Services.UserInterfaceServices.CustomDialogService;
using Installer.Services.UserInterfaceServices.Helpers;
using Installer.Utilities;
using Installer.ViewModels.InstallerStages;
using Installer.ViewModels.InstallerStages.Interfaces;
using Installer.Views;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Input;

namespace Installer.ViewModels
{
    /// <summary>MainWindow's viewModel class.</summary>
    public class MainWindowViewModel : SingletonBase<MainWindowViewModel>, INotifyPropertyChanged, IDisposable
    {
        #region Fields

        /// <summary>Installer's main window's model</summary>
        private readonly MainWindowModel? _mainWindowModel;


        /// <summary>Installation stage</summary>
        private BaseViewModel? _viewModel;


        /// <summary>The previous installation stage</summary>
        private BaseViewModel? _previousViewModel;


        /// <summary>Represents the timer to changing advertisements</summary>
        public readonly System.Timers.Timer AdvertisementsChangeTimer = new();


        /// <summary>Command line arg's parser service</summary>
        private readonly IArgsParserService? _argsParserService = ContainerConfig.Container.Resolve<IArgsParserService?>();


        /// <summary>App closer</summary>
        private readonly IAppCloser _appCloser = ContainerConfig.Container.Resolve<IAppCloser>();


        /// <summary>Windows startup configurator</summary>
        private readonly ISystemStartupConfigurator? _systemStartupConfigurator = ContainerConfig.Container.Resolve<ISystemStartupConfigurator?>();


        /// <summary>Installer's version definer</summary>
        private readonly IInstallerVersionDefiner? _installerVersionDefiner = ContainerConfig.Container.Resolve<IInstallerVersionDefiner>();


        /// <summary>Determines whether this instance were disposed</summary>
        private bool _disposedValue;

        #endregion


        #region Constructors

        /// <summary>Constructor of class</summary>
        public MainWindowViewModel()
        {
            // The model must exist before the first stage is assigned, because the stage setter
            // calls SetLoadingBarStep, which writes through _mainWindowModel; reversing these
            // lines would throw a NullReferenceException.
            _mainWindowModel = new MainWindowModel();
            CloseAppCmd = new AsyncCommand<object>(CloseAppAsync);
            // Assigned through the property so the loading bar reflects the first stage's step;
            // PreviousInstallationStage stays null because _viewModel is still null here and that
            // setter ignores null.
            CurrentInstallationStage = new TermsAndConditionsStageViewModel();
        }

        #endregion


        #region Properties

        /// <summary>Gets or sets current installation stage</summary>
        public BaseViewModel? CurrentInstallationStage
        {
            get => _viewModel;
            set
            {
                // A null stage is ignored, so the current stage can never be cleared through this
                // setter.
                if (value == null)
                    return;

                // The previous setter also calls SetLoadingBarStep with the old stage's step, and
                // the next call then overwrites it with the new one. Going from a Setup stage to
                // an Install stage, IsSetupStep becomes true first and is cleared again when
                // IsInstallStep is set; swapping the two steps would leave the bar on the old
                // stage.
                PreviousInstallationStage = _viewModel;
                _viewModel = value;

                // If the step value is unknown, SetLoadingBarStep throws after _viewModel has
                // already changed, so no change notification is raised for the new stage.
                SetLoadingBarStep(_viewModel.AssignedBarStepType);

                OnPropertyChanged(nameof(CurrentInstallationStage));
            }
        }


        /// <summary>Gets or sets previous installation stage</summary>
        public BaseViewModel? PreviousInstallationStage
        {
            get => _previousViewModel;
            set
            {
                if (value == null)
                    return;

                _previousViewModel = value;

                SetLoadingBarStep(_previousViewModel.AssignedBarStepType);

                OnPropertyChanged(nameof(PreviousInstallationStage));
            }
        }


        /// <summary>Gets or sets command to close crash form</summary>
        public ICommand? CloseAppCmd { get; private set; }


        /// <summary>Gets or sets value which determines,
        /// is the "pre-installation step" in a loading bar active</summary>
        public bool IsPreInstallStep
        {
            // Each step flag forwards to the model and raises PropertyChanged on every set, even
            // when the value is unchanged.
            get => _mainWindowModel!.IsPreInstallStep;
            set
            {
                _mainWindowModel!.IsPreInstallStep = value;
                OnPropertyChanged(nameof(IsPreInstallStep));
            }
        }


        /// <summary>Gets or sets value which determines,
        /// is the "setup step" in a loading bar active</summary>
        public bool IsSetupStep
        {
            get => _mainWindowModel!.IsSetupStep;
            set
            {
                _mainWindowModel!.IsSetupStep = value;
                OnPropertyChanged(nameof(IsSetupStep));
            }
        }


        /// <summary>Gets or sets value which determines,
        /// is the "installation step" in a loading bar active</summary>
        public bool IsInstallStep
        {
            get => _mainWindowModel!.IsInstallStep;
            set
            {
                _mainWindowModel!.IsInstallStep = value;
                OnPropertyChanged(nameof(IsInstallStep));
            }
        }


        /// <summary>Gets or sets value which determines,
        /// is the "done installing step" in a loading bar active</summary>
        public bool IsDoneStep
        {
            get => _mainWindowModel!.IsDoneStep;
            set
            {
                _mainWindowModel!.IsDoneStep = value;
                OnPropertyChanged(nameof(IsDoneStep));
            }
        }


        /// <summary>Gets or sets value which determines,
        /// is the "loading bar" visible</summary>
        public bool IsLoadingBar
        {
            get => _mainWindowModel!.IsLoadingBar;
            set
            {
                _mainWindowModel!.IsLoadingBar = value;
                OnPropertyChanged(nameof(IsLoadingBar));
            }
        }


        /// <summary>Gets or sets info line which will be shown in the bottom bar of the installer</summary>
        public string Version
        {
            get => _mainWindowModel!.Version;
            set
            {
                _mainWindowModel!.Version = value;
                OnPropertyChanged(nameof(Version));
            }
        }


        /// <summary>Gets or sets installer's version</summary>
        public string InstallerVersion
        {
            get => _mainWindowModel!.InstallerVersion;
            set
            {
                // Null or empty values are dropped, so once a version text is set it cannot be
                // cleared through this property.
                if (string.IsNullOrEmpty(value))
                    return;

                _mainWindowModel!.InstallerVersion = value;

                OnPropertyChanged(nameof(InstallerVersion));
            }
        }

        #endregion


        #region Events

        /// <inheritdoc cref="INotifyPropertyChanged.PropertyChanged"/>
        public event PropertyChangedEventHandler? PropertyChanged;

        #endregion


        #region Methods

        /// <summary>Shows a view of warning window</summary>
        /// <param name="dialogModel">Warning windows model</param>
        public static bool? DisplayDialog(WarningDialogBoxModel dialogModel)
        {
            // The service is resolved, given the current main window as owner and given the
            // view-model-to-window mapping again on every call; the result of ShowDialog is
            // returned unchanged.
            var customDialogService = ContainerConfig.Container.Resolve<ICustomDialogService>();
            customDialogService.SetOwner(Application.Current.MainWindow);
            customDialogService.Register<WarningDialogBoxViewModel, WarningWindow>();
            var dialogViewModel = new WarningDialogBoxViewModel(dialogModel);

            return customDialogService.ShowDialog(dialogViewModel);
        }

        /// <summary>
        /// Picks the exit path once the device operation has finished, based on the auto-install
        /// mode, the RebootRequired switch and whether this operation needs a reboot.
        /// </summary>
        public async Task CloseWhenCompleteAsync(DeviceOperationType deviceOperationType, bool isRebootRequired)
        {
            // A null AutoInstallMode makes the comparison false. Otherwise this is a
            // case-insensitive substring check, so a mode value that merely contains the
            // start-installation token also matches.
            if (
                _argsParserService!.ParsedSwitches!.AutoInstallMode?.Contains(Constants.AutoInstallMode_InstallationStage_StartInstallation, StringComparison.OrdinalIgnoreCase) == true
                && isRebootRequired)
            {
                // The run-once task is registered for the completed stage before exiting with
                // REBOOTING_SYSTEM; if registering returns false, the exit code is chosen by the
                // checks below.
                if (await _systemStartupConfigurator!.ConfigureRunOnceTaskForAutoInstallAsync(deviceOperationType, Constants.AutoInstallMode_InstallationStage_Completed).ConfigureAwait(false))
                {
                    _appCloser.CloseApp(true, WinExitCodes.REBOOTING_SYSTEM, true);
                }
            }

            // The RebootRequired switch always gives the SUCCESS code, whether or not this
            // operation needs a reboot.
            if (_argsParserService.ParsedSwitches.RebootRequired)
            {
                _appCloser.CloseApp(true, WinExitCodes.SUCCESS, true);
                return;
            }

            // For example, with no RebootRequired switch, a reboot-needing operation exits with
            // REBOOT_REQUIRED and any other operation exits with SUCCESS.
            var winExitCode = isRebootRequired
                              ? WinExitCodes.REBOOT_REQUIRED
                              : WinExitCodes.SUCCESS;

            _appCloser.CloseApp(true, winExitCode);
            return;
        }

        /// <summary>Closes an installer</summary>
        public async Task CloseAppAsync(object parameter)
        {
            try
            {
                // Dispatches on the runtime type of the stage that is shown when the close command
                // fires.
                switch (CurrentInstallationStage)
                {
                    case DriverMainOperationCompleteViewModel executionCompleteViewModel:
                        var deviceOperationType = executionCompleteViewModel.DeviceOperationType;
                        var isRebootRequired = executionCompleteViewModel.IsRebootRequired;
                        await CloseWhenCompleteAsync(deviceOperationType, isRebootRequired).ConfigureAwait(false);
                        break;
                    case ProgressBarViewModel:
                        // Only an explicit true from the Yes/No dialog closes the installer; a
                        // false or null answer returns and leaves the installation running.
                        var result = DisplayAndGetCancelConfirmationWarningView();
                        if (result == null || !result.Value)
                            return;

                        _appCloser.CloseApp(true, WinExitCodes.CLOSED_BY_USER);
                        break;
                    default:
                        _appCloser.CloseApp(true, WinExitCodes.CLOSED_BY_USER);
                        break;
                }
            }
            catch (Exception exc)
            {
                // Any failure while closing still ends the process, with the ERROR code.
                Logger.Exception(exc, $"Something went wrong while closing app.");
                _appCloser.CloseApp(true, WinExitCodes.ERROR);
            }
        }


        /// <summary>Displays the incoming installation stage</summary>
        /// <param name="installationStage">Incoming installation stage</param>
        public async Task DisplayStageAsync(BaseViewModel installationStage)
        {
            try
            {
                // Thrown inside the try, so a null stage is logged by the catch below and the
                // returned task still completes normally.
                if (installationStage == null)
                    throw new ArgumentNullException(nameof(installationStage));

                // Before-display tasks are awaited one after another, in order, while the old
                // stage is still shown; ConfigureAwait(true) brings each continuation back to the
                // captured context, so the stage switch and its notifications happen there.
                if (installationStage is IStageWithTasksBeforeDisplaying stageWithBeforeTasks)
                {
                    foreach (var beforeDisplayingTask in stageWithBeforeTasks.BeforeDisplayingTasksAsync)
                        await beforeDisplayingTask.Invoke().ConfigureAwait(true);
                }

                // Runs before the stage becomes current, so an error stage's version text is
                // already set when the stage change is announced.
                SetInstallerVersionIfNeeded(installationStage);

                CurrentInstallationStage = installationStage;

                // Tests CurrentInstallationStage, which now equals installationStage because the
                // setter accepts any non-null value.
                if (CurrentInstallationStage is IStageWithTasksAfterDisplaying stageWithAfterTasks)
                {
                    foreach (var afterDisplayingTask in stageWithAfterTasks.AfterDisplayingTasksAsync)
                        await afterDisplayingTask.Invoke().ConfigureAwait(true);
                }
            }
            catch (Exception exc)
            {
                // An exception from any task stops the tasks that remain; if it happens before the
                // assignment, the new stage is never shown. The error is logged and not rethrown.
                Logger.Exception(exc);
            }
        }


        #region IDisposable implementation

        /// <inheritdoc cref="IDisposable.Dispose"/>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <inheritdoc cref="IDisposable.Dispose"/>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes repeated Dispose calls do nothing after the first one.
            if (!_disposedValue)
            {
                if (disposing)
                    AdvertisementsChangeTimer?.Dispose();

                _disposedValue = true;
            }
        }

        #endregion


        #region Actions

        /// <summary>Displays cancel confirmation warning dependence on logo branded or not</summary>
        private static bool? DisplayAndGetCancelConfirmationWarningView()
        {
            // A Yes/No warning whose header and question text come from the current language
            // resources.
            var message = new WarningDialogBoxModel
            {
                Header = Lang.UniversalDialogBox_InstallerProcessCancelationHeader,
                Description = Lang.UniversalDialogBox_DoYouWantToCancelInstallationQuestion,
                IsYesButtonVisible = true,
                IsNoButtonVisible = true
            };

            return DisplayDialog(message);
        }

        #endregion


        #region To parent

        /// <summary>Engages <see cref="PropertyChanged"/> event with the needed functional</summary>
        /// <param name="propertyName">Property that has changed</param>
        private void OnPropertyChanged(string? propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));


        /// <summary>Sets a loading bar step</summary>
        /// <param name="loadingBarStep">Step to set</param>
        private void SetLoadingBarStep(LoadingBarStepType loadingBarStep)
        {
            // For the four visible steps, exactly one step flag ends up true and the bar is shown.
            // For example, Install sets IsLoadingBar and IsInstallStep and clears the other three.
            switch (loadingBarStep)
            {
                case LoadingBarStepType.PreInstall:
                    {
                        IsLoadingBar = IsPreInstallStep = true;
                        IsSetupStep = IsInstallStep = IsDoneStep = false;
                    }
                    break;
                case LoadingBarStepType.Setup:
                    {
                        IsLoadingBar = IsSetupStep = true;
                        IsPreInstallStep = IsInstallStep = IsDoneStep = false;
                    }
                    break;
                case LoadingBarStepType.Install:
                    {
                        IsLoadingBar = IsInstallStep = true;
                        IsPreInstallStep = IsSetupStep = IsDoneStep = false;
                    }
                    break;
                case LoadingBarStepType.Done:
                    {
                        IsLoadingBar = IsDoneStep = true;
                        IsPreInstallStep = IsSetupStep = IsInstallStep = false;
                    }
                    break;
                // None only hides the bar; the step flags keep whatever values they had before.
                case LoadingBarStepType.None:
                    IsLoadingBar = false;
                    break;
                default:
                    // Any other enum value throws, which also reaches this method through the
                    // stage setters.
                    throw new InvalidOperationException();
            }
        }


        /// <summary>Sets the installer version</summary>
        private void SetInstallerVersionIfNeeded(BaseViewModel? viewModel)
        {
            // Only the two error stage types update the version text; every other stage leaves
            // InstallerVersion as it was last set.
            if (viewModel is ErrorStageViewModel || viewModel is DriverMainOperationErrorsViewModel)
            {
                // A version whose string is 1.2.3 becomes v1.2.3; a null version gives an empty
                // string, which the InstallerVersion setter ignores, so the earlier text remains.
                var version = _installerVersionDefiner!.InstallerVersion?.ToString() ?? string.Empty;
                InstallerVersion = string.IsNullOrEmpty(version) ? string.Empty : $"v{version}";
            }
        }


        #endregion

        #endregion
    }
}
