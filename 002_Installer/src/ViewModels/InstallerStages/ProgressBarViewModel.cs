/*
 * Drives the install stage: it rotates adverts on a shared timer, runs the device operation
 * through a behaviour executor, streams log lines and status text into bound properties, and
 * finally swaps in a result or error stage. BeforeDisplayingTasksAsync builds the advertisement
 * model. AfterDisplayingTasksAsync then, in order, hooks the main-window timer, shows the first
 * advert, resolves the executor and starts the operation. Logger and status callbacks may arrive
 * on worker threads. They update the shared InstallationInProgressModel and raise change
 * notifications through the application dispatcher. Dispose undoes the timer hook and the observer
 * registrations made in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Timers;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using Autofac;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.InstallationStatusInformer;
using Installer.Core.Services.LoggingServices;
using Installer.Core.Utilities.Logging;
using Installer.Models;
using Installer.Models.Enums;
using Installer.Models.Extensions;
using Installer.Models.InstallationStages;
using Installer.Models.StageHelpers.AdvertisementModels;
using Installer.MVVM.Common;
using Installer.Services.BehaviourExecutor;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;
using Installer.Services.ComponentsServices.ComponentsInstaller;
using Installer.Services.UserInterfaceServices.Helpers;
using Installer.Utilities;
using Installer.ViewModels.InstallerStages.Interfaces;

namespace Installer.ViewModels.InstallerStages
{
    /// <summary>
    /// The constructor registers observers straight away, so each instance must be disposed to
    /// detach it from the status informer, the details logger and the shared advert timer.
    /// </summary>
    public class ProgressBarViewModel : BaseViewModel, IStageWithTasksAfterDisplaying, IStageWithTasksBeforeDisplaying,
        ILoggerObserver, IInstallationStatusObserver, IDisposable
    {
        #region Fields

        /// <summary>
        /// Field initializers resolve these services before the constructor body runs, so they are
        /// ready when SubscribeToObserverSubjects uses them.
        /// </summary>
        private readonly IInstallationStatusInformer _installationStatusInformer = ContainerConfig.Container.Resolve<IInstallationStatusInformer>();
        private readonly IBrowserLinkOpener _browserLinkOpener = ContainerConfig.Container.Resolve<IBrowserLinkOpener>();
        private readonly IComponentsInstaller _componentsInstaller = ContainerConfig.Container.Resolve<IComponentsInstaller>();
        private readonly EventLogObserver _eventLogObserver = new EventLogObserver();

        /// <summary>
        /// Holds the state behind most bound properties, and is also the lock object for the
        /// details list that log callbacks append to from worker threads.
        /// </summary>
        private readonly InstallationInProgressModel _installProgressBarModel;
        private readonly DeviceOperationType _operationType;
        private readonly ICollection<IComponent> _components;
        /// <summary>
        /// Device collection is deferred until awaited. InitializeExecutionDirectorAsync awaits it
        /// first, so a collection failure surfaces before any operation starts.
        /// </summary>
        private readonly AsyncLazy<ICollection<DeviceDataBundle>> _operationDevices;

        private string _currentAdvertFact = string.Empty;
        private BitmapImage? _currentAdvertImage;
        private string? _currentImageAdvertLink;

        /// <summary>
        /// Set by InitializeAdvertisementModelAsync. Every advert step checks it for null and skips
        /// its UI updates while it is unset.
        /// </summary>
        private AdvertisementsModel? _advertsDuringInstallModel;
        /// <summary>
        /// Stays null until InitializeExecutionDirectorAsync succeeds. AfterDisplayingTasksAsync,
        /// StartExecutingInstallationAsync and CancelExecution all test it.
        /// </summary>
        private IBehaviourExecutor? _executionDirector;

        private bool _disposedValue;

        #endregion


        #region Constructors

        public ProgressBarViewModel(AsyncLazy<ICollection<DeviceDataBundle>> operationDevices,
            DeviceOperationType deviceOperationType, ICollection<IComponent> components)
        {
            _operationType = deviceOperationType;
            _operationDevices = operationDevices;
            _components = components;

            this.ShowHideInstallationDetailsCmd = new RelayCommand(this.ShowHideInstallationDetails);
            this.OpenBrowserWithAdvertLinkCmd = new RelayCommand<string>(this._browserLinkOpener.OpenLinkInBrowser);
            this.CancelInstallationProcessCmd = new RelayCommand(this.CancelExecution);

            _installProgressBarModel = new InstallationInProgressModel();

            // Because registration happens here and not on display, the stage already receives log
            // lines and status updates while it is being prepared.
            this.SubscribeToObserverSubjects();
        }

        #endregion


        #region Properties

        public override LoadingBarStepType AssignedBarStepType => LoadingBarStepType.Install;

        /// <summary>
        /// Falls back to None while the advertisement model has not been created.
        /// </summary>
        public DisplayedAdvertsTypes DisplayedAdvertType => this._advertsDuringInstallModel?.DisplayedAdvertType ??
                                                            DisplayedAdvertsTypes.None;

        public ObservableCollection<LoggerMessage> InstallationDetailsLines
        {
            get
            {
                lock (this._installProgressBarModel)
                {
                    // Returns a fresh copy taken under the lock, so the UI enumerates a snapshot
                    // while workers keep appending. Each change notification makes the binding
                    // fetch a new copy.
                    return new ObservableCollection<LoggerMessage>(this._installProgressBarModel.InstallationDetails);
                }
            }
            set
            {
                this._installProgressBarModel.InstallationDetails = value;
                this.OnPropertyChanged(nameof(this.InstallationDetailsLines));
            }
        }

        public bool IsInstallationCancelButtonVisible
        {
            get => this._installProgressBarModel.IsInstallationCancelButtonVisible;
            set
            {
                // Equal values return early, so no change notification is raised when nothing
                // changes.
                if (value == this._installProgressBarModel.IsInstallationCancelButtonVisible)
                {
                    return;
                }

                this._installProgressBarModel.IsInstallationCancelButtonVisible = value;
                this.OnPropertyChanged(nameof(this.IsInstallationCancelButtonVisible));
            }
        }

        public string AdvertFactText
        {
            get => this._currentAdvertFact ?? string.Empty;
            set
            {
                this._currentAdvertFact = value;
                this.OnPropertyChanged(nameof(this.AdvertFactText));
            }
        }

        public string AdvertImageLink
        {
            get => this._currentImageAdvertLink ?? string.Empty;
            set
            {
                this._currentImageAdvertLink = value;
                this.OnPropertyChanged(nameof(this.AdvertImageLink));
            }
        }

        public BitmapImage? AdvertBitmapImage
        {
            get => this._currentAdvertImage;
            set
            {
                this._currentAdvertImage = value;
                this.OnPropertyChanged(nameof(this.AdvertBitmapImage));
            }
        }

        public int CurrentInstallationProgressPercent
        {
            get => this._installProgressBarModel.CurrentProgressValue;
            set
            {
                this._installProgressBarModel.CurrentProgressValue = value;
                this.OnPropertyChanged(nameof(this.CurrentInstallationProgressPercent));
            }
        }

        public bool CurrentInstallationProgressIsIndeterminate
        {
            get => this._installProgressBarModel.IsIndeterminate;
            set
            {
                this._installProgressBarModel.IsIndeterminate = value;
                this.OnPropertyChanged(nameof(this.CurrentInstallationProgressIsIndeterminate));
            }
        }

        public bool AreInstallationDetailsDisplayed
        {
            get => this._installProgressBarModel.AreInstallationDetailsDisplayed;
            set
            {
                this._installProgressBarModel.AreInstallationDetailsDisplayed = value;
                this.OnPropertyChanged(nameof(this.AreInstallationDetailsDisplayed));
            }
        }

        public string CurrentInstallationStatusMessage
        {
            get => this._installProgressBarModel.CurrentInstallationStatusMessage ?? string.Empty;
            // Only the status callback sets this, and it does so inside a dispatcher call.
            private set
            {
                this._installProgressBarModel.CurrentInstallationStatusMessage = value;
                this.OnPropertyChanged(nameof(this.CurrentInstallationStatusMessage));
            }
        }

        public ICommand ShowHideInstallationDetailsCmd { get; }

        public ICommand OpenBrowserWithAdvertLinkCmd { get; }

        public ICommand CancelInstallationProcessCmd { get; }

        public IEnumerable<Func<Task>> AfterDisplayingTasksAsync
        {
            // The iterator is evaluated lazily, so the null check below runs only when the
            // consumer asks for the fourth item. It sees the director only if the earlier tasks
            // were awaited before moving on. Enumerating every item first would find the director
            // still null and skip starting the installation.
            get
            {
                yield return this.InitializeDisplayingAdvertsAsync;
                yield return this.StartDisplayingAdvertsAsync;

                yield return this.InitializeExecutionDirectorAsync;

                // A failed initialization has already shown the error stage, so the installation
                // is not started.
                if (this._executionDirector != null)
                {
                    yield return this.StartExecutingInstallationAsync;
                }
            }
        }

        public IEnumerable<Func<Task>> BeforeDisplayingTasksAsync
        {
            get
            {
                // Creates the advertisement model before the view appears, so
                // StartDisplayingAdvertsAsync finds it ready.
                yield return this.InitializeAdvertisementModelAsync;
            }
        }

        #endregion


        #region ILoggerObserver impl

        /// <summary>
        /// This can be called from a worker thread. The shared list is appended on the calling
        /// thread under a lock, and the bound snapshot is refreshed only on the UI thread.
        /// </summary>
        public void ReactOnNewLogMessage(LoggerMessage message)
        {
            lock (this._installProgressBarModel)
            {
                this._installProgressBarModel.InstallationDetails.Add(message);
            }

            Application.Current?.Dispatcher?.InvokeIfRequired(() =>
            {
                this.OnPropertyChanged(nameof(this.InstallationDetailsLines));
            });
        }

        #endregion


        #region IInstallationStatusObserver impl

        public void ReactOnInstallationStatus(string status, params string[] messageParameters)
        {
            Application.Current?.Dispatcher?.InvokeIfRequired(() =>
            {
                this.CurrentInstallationStatusMessage = status;
            });
        }

        #endregion


        #region IDisposable impl

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// Disposes the execution director and detaches the advert timer handler and the observer
        /// registrations.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            // _disposedValue makes repeated Dispose calls no-ops, so the observers and the timer
            // handler are detached only once.
            if (!this._disposedValue)
            {
                if (disposing)
                {
                    this._executionDirector?.Dispose();
                    // The timer is held by the main window singleton and lives on after this
                    // stage. Without this line it would keep calling DisplayAnotherAdvert on a
                    // disposed stage.
                    SingletonBase<MainWindowViewModel>.Instance.AdvertisementsChangeTimer.Elapsed -= this.DisplayAnotherAdvert;
                    (ContainerConfig.Container.Resolve<IInstallationDetailsLogger>() as ILoggerSubject)?.UnregisterObserver(this);
                    this._installationStatusInformer.UnregisterObserver(this);
                    this._installationStatusInformer.UnregisterObserver(this._eventLogObserver);
                }

                this._disposedValue = true;
            }
        }

        #endregion


        private void ShowHideInstallationDetails()
        {
            // Each execution flips the details panel between shown and hidden.
            this.AreInstallationDetailsDisplayed = !this.AreInstallationDetailsDisplayed;
        }


        private void SubscribeToObserverSubjects()
        {
            // register observers
            ContainerConfig.Container.Resolve<IInstallationDetailsLogger>().RegisterObserver(this);
            this._installationStatusInformer.RegisterObserver(this);
            // Each instance registers its own EventLogObserver, which Dispose unregisters again.
            this._installationStatusInformer.RegisterObserver(this._eventLogObserver);
        }


        private Task InitializeAdvertisementModelAsync()
        {
            // Task.Run with an async lambda returns a task that completes only after CreateAsync
            // finishes and the field is assigned, so awaiting it guarantees the model is set.
            return Task.Run(async () => 
                this._advertsDuringInstallModel = await AdvertisementsModel.CreateAsync().ConfigureAwait(false));
        }


        private Task InitializeDisplayingAdvertsAsync()
        {
            // The timer's Interval is in milliseconds, so the seconds constant is converted. For
            // example, a value of 10 seconds becomes 10000.
            return Task.Run(() => 
            {
                // init advert changing related stuff  
                SingletonBase<MainWindowViewModel>.Instance.AdvertisementsChangeTimer.Interval =
                    TimeSpan.FromSeconds(Constants.AdvertsChangeIntervalInSeconds).TotalMilliseconds;
                // The handler is added to the shared main-window timer and removed in Dispose.
                SingletonBase<MainWindowViewModel>.Instance.AdvertisementsChangeTimer.Elapsed += this.DisplayAnotherAdvert;
            });
        }


        private Task StartDisplayingAdvertsAsync()
        {
            return Task.Run(() =>
            {
                // Resets to the first elements and shows them at once, so the first advert appears
                // without waiting a full interval. The timer starts only after that.
                this._advertsDuringInstallModel?.SetAdvertsToFirstAvailableElements();

                // set advert fact text and image in UI
                if (this._advertsDuringInstallModel != null)
                {
                    this.SetCurrentAdvertsInUiThread(this._advertsDuringInstallModel);
                }

                // start changing adverts
                SingletonBase<MainWindowViewModel>.Instance.AdvertisementsChangeTimer.Start();
            });
        }


        /// <summary>
        /// Runs the device operation. For Update it also installs the extra components, and then it
        /// shows the summary stage. Any failure, including cancellation, ends on the generic
        /// operation-errors stage.
        /// </summary>
        private async Task StartExecutingInstallationAsync()
        {
            // InitializingInstallation is announced before the null check, so observers see it even when the
            // operation fails immediately.
            this._installationStatusInformer.NotifyObservers(InstallationStatus.InitializingInstallation);

            try
            {
                if (this._executionDirector == null)
                {
                    throw new InvalidOperationException("The execution director is NULL. Please initialize BehaviourExecutor first.");
                }

                // The operation runs over the whole collected device set with this stage's
                // operation type, and its single result decides which summary stage follows.
                var operationResults = await this._executionDirector.ExecuteBehaviourAsync(
                    await this._operationDevices, this._operationType).ConfigureAwait(false);

                // Only Update installs the extra components, and only after the driver operation
                // returned without throwing. A failure during that install also lands in the
                // general catch below.
                if (this._operationType == DeviceOperationType.Update)
                {
                    await this._componentsInstaller.InstallAsync(this._components);
                }

                await this.DisplaySummaryResultViewAsync(operationResults).ConfigureAwait(true);
            }
            catch (OperationCanceledException)
            {
                // Cancellation follows CancelExecution and is not logged, but it still ends on the
                // errors stage.
                await this.DisplayDriverMainOperationErrorsViewAsync().ConfigureAwait(true);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while starting executing installation.");
                await this.DisplayDriverMainOperationErrorsViewAsync().ConfigureAwait(true);
            }
        }


        private async Task InitializeExecutionDirectorAsync()
        {
            try
            {
                // Awaiting the devices before resolving the director means a collection failure is
                // caught below and the director stays null.
                await this._operationDevices;
                this._executionDirector = ContainerConfig.Container.Resolve<IBehaviourExecutor>();
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while initializing execution director.");
                // The director stays null, so StartExecutingInstallationAsync is not run after this.
                await this.DisplayDriverMainOperationErrorsViewAsync().ConfigureAwait(true);
            }
        }


        /// <summary>
        /// Maps the operation result to the next stage. Any exception while building a view model
        /// falls back to an unexpected-error stage.
        /// </summary>
        private async Task<BaseViewModel> GetViewModelOnFinalResultAsync(IOperationResult result)
        {
            BaseViewModel vm;

            try
            {
                switch (result.OperationResult)
                {
                    // The when guard only matches Success together with the ScheduledByMicrosoft
                    // reboot, which shows an error stage telling the user to wait. For example,
                    // Success with FinalReboot skips this case, reaches default, and gets a
                    // completion view with isReboot true.
                    case OperationResult.Success when result.Reboot == RebootType.ScheduledByMicrosoft:
                        vm = await Task.Run(() => new ErrorStageViewModel(HandledExceptionType.WaitingForMicrosoftRebootsSchedulingException))
                            .ConfigureAwait(false);
                        break;

                    case OperationResult.FatalFailure:
                        vm = await Task.Run(() => this.GetViewModelOnFatalFailure(result)).ConfigureAwait(false);
                        break;

                    default:
                        // Both Microsoft-scheduled and mandatory reboots ask the completion view
                        // to show a reboot. The first of these is only reached here for
                        // non-Success results that are not FatalFailure.
                        var isReboot = result.Reboot == RebootType.ScheduledByMicrosoft || result.Reboot == RebootType.FinalReboot;
                        vm = new DriverMainOperationCompleteViewModel(this._operationType, isReboot);
                        break;
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while getting view model of the final result.");
                vm = new ErrorStageViewModel(HandledExceptionType.UnexpectedException);
            }

            return vm;
        }


        /// <summary>
        /// A DriverResult that carries a return code gets an errors view showing that code. Any
        /// other fatal result gets the view without a code, and an exception while building it
        /// gives the unexpected-error stage.
        /// </summary>
        private BaseViewModel GetViewModelOnFatalFailure(IOperationResult result)
        {
            try
            {
                if (result is DriverResult driverResult)
                {
                    if (driverResult.WinApiReturnCode != null)
                    {
                        return new DriverMainOperationErrorsViewModel(this._operationType, driverResult.WinApiReturnCode.Value);
                    }
                }

                return new DriverMainOperationErrorsViewModel(this._operationType);
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while getting fatal failure view model.");
                return new ErrorStageViewModel(HandledExceptionType.UnexpectedException);
            }
        }


        /// <summary>
        /// Timer Elapsed handler that advances to the next advert and pushes it to the UI.
        /// System.Timers.Timer raises Elapsed on pool threads unless a synchronizing object is set,
        /// which is why the update goes through the dispatcher.
        /// </summary>
        private void DisplayAnotherAdvert(object source, ElapsedEventArgs e)
        {
            this._advertsDuringInstallModel?.ChangeAdvert();

            // update UI stuff
            if (this._advertsDuringInstallModel != null)
            {
                this.SetCurrentAdvertsInUiThread(this._advertsDuringInstallModel);
            }
        }


        private void SetCurrentAdvertsInUiThread(AdvertisementsModel advertisementsModel)
        {
            // Both setters run inside the dispatcher call, so the BitmapImage created there
            // belongs to the UI thread that renders it.
            Application.Current.Dispatcher.InvokeIfRequired(() =>
            {
                this.SetAdvertFactText(advertisementsModel);
                this.SetAdvertImage(advertisementsModel);
            });
        }


        private void SetAdvertFactText(AdvertisementsModel advertisementsModel)
        {
            // A missing current fact leaves the previous text in place rather than clearing it.
            if (advertisementsModel.CurrentAdvertFact != null)
            {
                this.AdvertFactText = advertisementsModel.CurrentAdvertFact.Description ?? string.Empty;
            }
        }


        private void SetAdvertImage(AdvertisementsModel advertisementsModel)
        {
            if (advertisementsModel.CurrentAdvertImageModel != null)
            {
                var stream = advertisementsModel.CurrentAdvertImageModel.ImageStream;

                // The same stream is read again whenever this advert comes round, and a previous
                // load leaves it positioned at the end. Rewinding lets the decoder read it from
                // the start.
                stream.Seek(0, System.IO.SeekOrigin.Begin);
                var bitmapImage = new BitmapImage();

                bitmapImage.BeginInit();
                // OnLoad reads the whole stream during EndInit, so the bitmap no longer depends on
                // the stream afterwards.
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.StreamSource = stream;
                bitmapImage.EndInit();

                this.AdvertBitmapImage = bitmapImage;
                // An advert without a click target yields an empty link string.
                this.AdvertImageLink = advertisementsModel.CurrentAdvertImageModel.UriToClickAction?.ToString() ?? string.Empty;
            }
        }


        private void CancelExecution()
        {
            // The button is hidden first, so a second click cannot issue another cancel. RevertingDriverOperations is
            // announced to observers even if no director exists yet.
            this.IsInstallationCancelButtonVisible = false;
            this._installationStatusInformer.NotifyObservers(InstallationStatus.RevertingDriverOperations);
            this._executionDirector?.CancelExecution();
        }


        private Task DisplayDriverMainOperationErrorsViewAsync()
        {
            // Shows the errors stage without a return code. It is used for cancellation, setup
            // failures and unexpected exceptions.
            var vm = new DriverMainOperationErrorsViewModel(this._operationType);

            return SingletonBase<MainWindowViewModel>.Instance.DisplayStageAsync(vm);
        }


        private async Task DisplaySummaryResultViewAsync(IOperationResult generalOperationResult)
        {
            // The target view model is built first, with any failure already turned into an error
            // stage, and only then displayed.
            var vm = await this.GetViewModelOnFinalResultAsync(generalOperationResult).ConfigureAwait(false);
            await SingletonBase<MainWindowViewModel>.Instance.DisplayStageAsync(vm).ConfigureAwait(true);
        }
    }
}
