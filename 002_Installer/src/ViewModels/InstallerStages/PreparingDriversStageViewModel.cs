/*
 * Runs the pre-installation checks once the preparing page is on screen and chooses the next
 * stage. Three after-display tasks are yielded in order. First, blocking checkers run one by one
 * and stop at the first that supplies a failure page. Next, the broken warning protectors are
 * collected if no page has been shown yet. Last, the update installation stage is shown only if
 * nothing cleared the go-ahead flag. Two flags carry state between the tasks: one records that
 * another stage was displayed, the other whether the update stage may still be shown.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.Collectors.DeviceBundleCollector;
using Installer.Core.Utilities.Logging;
using Installer.Models.Enums;
using Installer.Models.InstallationStages;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.DeviceCorruptionChecker;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.DeviceSupportChecker;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.UninstallationNeedChecker;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.WarningProtector;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.WarningProtector.Protectors;
using Installer.Utilities;
using Installer.ViewModels.InstallerStages.Interfaces;

namespace Installer.ViewModels.InstallerStages
{
    public class PreparingDriversStageViewModel : BaseViewModel, IStageWithTasksAfterDisplaying
    {
        /// <summary>
        /// These are factories, not instances: each checker is resolved from the container only
        /// when the loop reaches it. The list order is the order in which the checks run, and a
        /// failure stops the checks that come after it.
        /// </summary>
        private static readonly ICollection<Func<IPreInstallUiModeChecker>> UiPreInstallCheckers = new List<Func<IPreInstallUiModeChecker>>
        {
            () => ContainerConfig.Container.Resolve<IUninstallationNeedChecker>(),
            () => ContainerConfig.Container.Resolve<IDeviceSupportChecker>(),
            () => ContainerConfig.Container.Resolve<IPlatformPreparationChecker>(),
            () => ContainerConfig.Container.Resolve<IDeviceCorruptionChecker>()
        };

        private readonly PreparingDriversModel _preparingDriversModel;
        /// <summary>
        /// DisplayStageAsync sets this whenever another stage is shown, and the warnings check is
        /// skipped once it is true.
        /// </summary>
        private bool _viewHasBeenDisplayed;
        /// <summary>
        /// Every path that shows a fatal error, checker failure or warning page clears this, so the
        /// final task does not replace that page with the update stage.
        /// </summary>
        private bool _canDisplayUpdateStage = true;

        public PreparingDriversStageViewModel()
        {
            _preparingDriversModel = new PreparingDriversModel();
            PreparingDriversStep = Lang.CheckingDriverStep_PreparingInstallerDriverMsg;
        }

        public override LoadingBarStepType AssignedBarStepType => LoadingBarStepType.PreInstall;

        public string PreparingDriversStep 
        {
            get
            {
                return _preparingDriversModel.PreparingDriversStep ?? string.Empty;
            }
            set
            {
                _preparingDriversModel.PreparingDriversStep = value;
                OnPropertyChanged(nameof(PreparingDriversStep));
            }
        }

        public IEnumerable<Func<Task>> AfterDisplayingTasksAsync
        {
            get
            {
                yield return ErrorsCheckBeforeInstallationAsync;
                yield return WarningsCheckBeforeInstallationAsync;
                yield return IfAllChecksWereSuccessfulDisplayUpdateViewAsync;
            }
        }

        /// <summary>
        /// Resolves the warning protector service and returns the protectors it reports as broken
        /// for the given devices. An empty collection leads to no warning page.
        /// </summary>
        private static async Task<ICollection<IWarningPreInstallProtector>> GetAndLogBrokenWarningProtectorsAsync(ICollection<DeviceDataBundle> devicesToCheck)
        {
            IWarningPreInstallationProtector protector = ContainerConfig.Container.Resolve<IWarningPreInstallationProtector>();
            return await protector.GetBrokenProtectorsAsync(devicesToCheck).ConfigureAwait(false);
        }

        private Task DisplayFatalErrorViewAsync()
        {
            _canDisplayUpdateStage = false;
            return DisplayStageAsync(new ErrorStageViewModel(HandledExceptionType.FatalError));
        }

        private Task DisplayUpdateStageViewAsync()
        {
            return DisplayStageAsync(new UpdateInstallationStageViewModel());
        }

        private Task DisplayWarningBrokenProtectionsViewAsync(ICollection<IWarningPreInstallProtector> brokenProtectors)
        {
            return DisplayStageAsync(new PreInstallWarningProtectionViewModel(this, brokenProtectors));
        }

        /// <summary>
        /// Every stage change in this class goes through here, so _viewHasBeenDisplayed is set
        /// before the main window switches stages.
        /// </summary>
        private Task DisplayStageAsync(BaseViewModel viewModelToDisplay)
        {
            _viewHasBeenDisplayed = true;
            return MainWindowViewModel.Instance.DisplayStageAsync(viewModelToDisplay);
        }

        private async Task ErrorsCheckBeforeInstallationAsync()
        {
            try
            {
                PreparingDriversStep = Lang.CheckingDriverStep_PreparingInstallerDriverMsg;
                ICollection<DeviceDataBundle> devicesToCheck = await ContainerConfig.Container.Resolve<IDeviceBundleCollector>().DisplayAndOtherDevicesSupportedByInstaller;

                foreach (Func<IPreInstallUiModeChecker> checkerToRun in UiPreInstallCheckers)
                {
                    IPreInstallUiModeChecker checker = checkerToRun();
                    // While each checker runs, the status line shows that checker's own message.
                    PreparingDriversStep = checker.UiStatusBarMessage;

                    await checker.StartCheckingWithUIAsync(devicesToCheck)
                                 .ConfigureAwait(false);

                    // A non-null failure view model is how a checker reports a blocking problem.
                    // The first one found is displayed, and the remaining checkers are not run.
                    BaseViewModel viewModelToDisplayOnCheckFailure = checker.ViewModelOnFailure;

                    if (viewModelToDisplayOnCheckFailure is not null)
                    {
                        _canDisplayUpdateStage = false;
                        await DisplayStageAsync(viewModelToDisplayOnCheckFailure).ConfigureAwait(true);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from device collection, is logged and leads to the
                // fatal error stage, which also clears the update flag.
                Logger.Exception(ex);
                await DisplayFatalErrorViewAsync().ConfigureAwait(true);
            }
        }

        private async Task WarningsCheckBeforeInstallationAsync()
        {
            try
            {
                // Runs only when the errors check displayed nothing; otherwise, the page already
                // shown stays.
                if (!_viewHasBeenDisplayed)
                {
                    PreparingDriversStep = Lang.CheckingDriverStep_CheckingDriversProtectionsMsg;

                    ICollection<IWarningPreInstallProtector> brokenProtectors = await GetAndLogBrokenWarningProtectorsAsync(await ContainerConfig.Container.Resolve<IDeviceBundleCollector>().DisplayAndOtherDevicesSupportedByInstaller)
                                                                                                                .ConfigureAwait(false);

                    // The warning page receives this view model and the broken protectors, and
                    // from there its own Yes, No and Cancel handling decides the next stage.
                    if (brokenProtectors.Count > 0)
                    {
                        _canDisplayUpdateStage = false;
                        await DisplayWarningBrokenProtectionsViewAsync(brokenProtectors).ConfigureAwait(true);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while checking warnings before installation.");
                await DisplayFatalErrorViewAsync().ConfigureAwait(true);
            }
        }

        private async Task IfAllChecksWereSuccessfulDisplayUpdateViewAsync()
        {
            try
            {
                // Example: if the device corruption checker returned a failure view model, the
                // flag is false here and this task does nothing.
                if (_canDisplayUpdateStage)
                {
                    await DisplayUpdateStageViewAsync().ConfigureAwait(true);
                }
            }
            catch (Exception ex)
            {
                // A failure to show the update stage is only logged, and no fallback page is
                // displayed.
                Logger.Exception(ex);
            }
        }
    }
}
