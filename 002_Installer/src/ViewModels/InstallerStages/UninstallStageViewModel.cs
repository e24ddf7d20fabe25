/*
 * View model for the uninstall stage. It wraps the given devices as an observable, selectable list
 * and sets the layout from their count before display. With no devices it shows an error stage,
 * with one a forced-uninstall message, and with several the device selection. The uninstall
 * command is enabled only while a device is selected. Running it builds an AsyncLazy list of the
 * selected devices plus the supported audio devices whose driver is in use, and hands it to a
 * progress-bar stage. The displayed state is kept in an UninstallModel that the properties read
 * and write.
 */
using Autofac;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.Collectors.DeviceBundleCollector;
using Installer.Core.Utilities.Logging;
using Installer.ViewModels.InstallerStages.Interfaces;
using Installer.MVVM.Common;

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using Installer.Models.Enums;
using Installer.Models.StageHelpers;
using Installer.Models.InstallationStages;

using IComponent = Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces.IComponent;

namespace Installer.ViewModels.InstallerStages
{
    public class UninstallStageViewModel : BaseViewModel, IStageWithTasksBeforeDisplaying
    {
        private readonly UninstallModel _uninstallModel;
        private readonly ICollection<DeviceToUninstall> _devicesToUninstall;
        #region <----- Properties area start ----->

        public override LoadingBarStepType AssignedBarStepType => LoadingBarStepType.PreInstall;

        public IRelayCommand<DeviceToUninstall> SwitchSpecificDeviceToUninstallCheckboxCmd { get; private set; }

        public IAsyncCommand UninstallDriverCmd { get; private set; }

        public IAsyncCommand<object> CloseAppCmd { get; private set; }

        public string UninstallDescription
        {
            get => _uninstallModel.UninstallDescription ?? string.Empty;
            set
            {
                _uninstallModel.UninstallDescription = value;
                OnPropertyChanged(nameof(UninstallDescription));
            }
        }

        public bool IsUninstallMessageVisible
        {
            get => _uninstallModel.IsUninstallMessageVisible;
            set
            {
                _uninstallModel.IsUninstallMessageVisible = value;
                OnPropertyChanged(nameof(IsUninstallMessageVisible));
            }
        }

        public bool IsSelectionOfDevicesVisible
        {
            get => _uninstallModel.IsSelectionOfDevicesVisible;
            set
            {
                _uninstallModel.IsSelectionOfDevicesVisible = value;
                OnPropertyChanged(nameof(IsSelectionOfDevicesVisible));
            }
        }

        public TrulyObservableCollection<DeviceToUninstall> AvailableDevicesToUninstall { get; }

        /// <summary>
        /// The caller runs this before the stage is shown; its single task sets the layout from the
        /// device count.
        /// </summary>
        public IEnumerable<Func<Task>> BeforeDisplayingTasksAsync
        {
            get
            {
                yield return SetUninstallModelAsync;
            }
        }

        #endregion <----- Properties area end ----->



        #region <----- Constructors area start ----->

        public UninstallStageViewModel(ICollection<DeviceToUninstall> devicesToUninstall) 
        {
            // A null collection throws here; an empty one is allowed and leads to the error stage
            // in SetUninstallModelAsync.
            _devicesToUninstall = devicesToUninstall ?? throw new ArgumentNullException(nameof(devicesToUninstall));
            _uninstallModel = new UninstallModel();

            AvailableDevicesToUninstall = new TrulyObservableCollection<DeviceToUninstall>(_devicesToUninstall);
            AvailableDevicesToUninstall.CollectionChanged += Items_CollectionChanged;

            SwitchSpecificDeviceToUninstallCheckboxCmd = new RelayCommand<DeviceToUninstall>(SwitchSpecificDeviceToUninstallCheckbox);
            UninstallDriverCmd = new AsyncCommand(UninstallDriversAsync, CanUninstallDrivers);
            CloseAppCmd = new AsyncCommand<object>((obj) => MainWindowViewModel.Instance.CloseAppAsync(obj));
        }

        #endregion <----- Constructors area end ----->



        #region <----- Events area start ----->


        private async Task UninstallDriversAsync()
        {
            // The factory is not run in this method. The selection and the collector are read only
            // when the AsyncLazy value is evaluated.
            AsyncLazy<ICollection<DeviceDataBundle>> devicesToUninstall = new AsyncLazy<ICollection<DeviceDataBundle>>(async () =>
            {
                var devices = new List<DeviceDataBundle>();
                var selectedDevicesToUninstall = AvailableDevicesToUninstall.Where(dev => dev.IsSelected).Select(dev => dev.DeviceData).ToList();

                var audioDevicesWithDriverInUse 
                    = await ContainerConfig.Container.Resolve<IDeviceBundleCollector>().AudioDevicesSupportedByInstallerWithDriverInUse;

                // Selected devices come first, then the in-use audio devices; the two lists are
                // simply concatenated.
                devices.AddRange(selectedDevicesToUninstall);
                devices.AddRange(audioDevicesWithDriverInUse);

                return devices;
            });

            // The progress view model is constructed on the thread pool, and with
            // ConfigureAwait(false) the display call continues on whichever thread finished that
            // work.
            ProgressBarViewModel nextView = await Task.Run(() => new ProgressBarViewModel(devicesToUninstall, DeviceOperationType.Uninstallation, new List<IComponent>())).
                ConfigureAwait(false);

            await MainWindowViewModel.Instance.DisplayStageAsync(nextView).
                ConfigureAwait(true);
        }

        /// <summary>
        /// The command system evaluates this and re-queries it whenever Items_CollectionChanged
        /// raises OnCanExecuteChanged.
        /// </summary>
        private bool CanUninstallDrivers() => AvailableDevicesToUninstall.Any(dev => dev.IsSelected);

        private static void SwitchSpecificDeviceToUninstallCheckbox(DeviceToUninstall deviceToUninstall) 
        {
            // Toggling IsSelected is the change that must reach CanUninstallDrivers for the
            // uninstall button to update.
            deviceToUninstall.IsSelected = !deviceToUninstall.IsSelected;
        }

        /// <summary>
        /// Handles notification about object property change inside AvailableDevicesToUninstall
        /// </summary>
        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Uses NewItems when present, otherwise OldItems, and attaches Item_PropertyChanged to
            // each non-null entry.
            foreach (INotifyPropertyChanged item in e.NewItems ?? e.OldItems)
                if (item != null)
                    item.PropertyChanged += Item_PropertyChanged;

            // Raised on every tick, the first one of each device included, which
            // Item_PropertyChanged misses because the items are hooked only here.
            UninstallDriverCmd.OnCanExecuteChanged();
        }

        /// <summary>
        /// Re-raises any device property change as a change of the whole
        /// AvailableDevicesToUninstall property, so bindings to the collection refresh.
        /// </summary>
        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e) 
        {
            OnPropertyChanged(nameof(AvailableDevicesToUninstall));
        }

        private async Task SetUninstallModelAsync()
        {
            try
            {
                // With zero devices, this stage is replaced by an error stage at once and the
                // model is left untouched.
                if (AvailableDevicesToUninstall.Count == 0)
                {
                    await MainWindowViewModel.Instance.DisplayStageAsync(new ErrorStageViewModel(HandledExceptionType.NoDriverToUninstallFound)).
                        ConfigureAwait(true);

                    return;
                }

                // With one device the message is shown and the selection list stays hidden. That
                // device's own IsSelected value decides whether the uninstall command is enabled.
                if (AvailableDevicesToUninstall.Count == 1)
                {
                    // These writes go to the model directly, not through the properties, so no
                    // PropertyChanged is raised here.
                    _uninstallModel.IsUninstallMessageVisible = true;
                    _uninstallModel.UninstallDescription = Lang.UninstallView_ForcedDriverUninstallLabel;

                    return;
                }

                if (AvailableDevicesToUninstall.Count > 1)
                {
                    _uninstallModel.IsSelectionOfDevicesVisible = true;
                    _uninstallModel.IsUninstallMessageVisible = false;
                }
            }
            catch (Exception e)
            {
                // The error is logged and not rethrown, so the caller sees a completed task.
                Logger.Exception(e, "Something went wrong while setting uninstall stage model.");
            }
        }

        #endregion <----- Events area end ----->
    }
}
