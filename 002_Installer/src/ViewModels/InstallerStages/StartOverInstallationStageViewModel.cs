/*
 * Shows the stage offered when a driver is already present. Two flags decide the description text
 * and whether a repair button appears. Either button starts a new install progress stage with a
 * matching device set and operation type: repair covers devices with drivers in use, and
 * start-over covers all supported display and audio devices. Both hand over an empty component
 * list and the unawaited device task, so collection is awaited later by the progress stage.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Autofac;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.Collectors.DeviceBundleCollector;
using Installer.Models.Enums;
using Installer.Models.InstallationStages;
using Installer.MVVM.Common;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;
using Installer.Utilities;

namespace Installer.ViewModels.InstallerStages
{
    public class StartOverInstallationStageViewModel : BaseViewModel
    {
        private readonly StartOverModel _startOverModel;


        public StartOverInstallationStageViewModel(bool isAnyDeviceCorrupted, bool wasAttemptToRepair)
        {
            this._startOverModel = new StartOverModel();

            // The close command forwards its command parameter unchanged to the main window's
            // close routine.
            this.CloseAppCmd = new AsyncCommand<object>(x => SingletonBase<MainWindowViewModel>.Instance.CloseAppAsync(x));
            this.RepairCmd = new AsyncCommand(RepairAsync);
            this.StartOverCmd = new AsyncCommand(StartOverAsync);

            // The flags are applied to the model directly, so the initial state raises no change
            // notifications.
            this.SetModel(isAnyDeviceCorrupted, wasAttemptToRepair);
        }


        public IAsyncCommand<object> CloseAppCmd { get; private set; }

        public IAsyncCommand RepairCmd { get; private set; }

        public IAsyncCommand StartOverCmd { get; private set; }

        public string StartOverDescription
        {
            get => this._startOverModel.StartOverDescription ?? string.Empty;
            set
            {
                this._startOverModel.StartOverDescription = value;
                this.OnPropertyChanged(nameof(this.StartOverDescription));
            }
        }

        public bool IsRepairButtonVisible
        {
            get => this._startOverModel.IsRepairButtonVisible;
            set
            {
                this._startOverModel.IsRepairButtonVisible = value;
                this.OnPropertyChanged(nameof(this.IsRepairButtonVisible));
            }
        }

        public override LoadingBarStepType AssignedBarStepType => LoadingBarStepType.PreInstall;


        private static async Task RepairAsync()
        {
            // The device task is handed on unawaited. The progress stage awaits it when it
            // initializes its executor, so a collection error shows up there as the errors stage.
            var currentDeviceBundles = ContainerConfig.Container.Resolve<IDeviceBundleCollector>().IntelDisplayDevicesSupportedByInstallerWithDriversInUse;
            // An empty component list, because extra components are installed only for
            // DeviceOperationType.Update.
            var repairViewModel = new ProgressBarViewModel(currentDeviceBundles, DeviceOperationType.Repair, new List<IComponent>());

            await SingletonBase<MainWindowViewModel>.Instance.DisplayStageAsync(repairViewModel).ConfigureAwait(true);
        }


        private static async Task StartOverAsync()
        {
            var devicesToStartOverTask = ContainerConfig.Container.Resolve<IDeviceBundleCollector>().DisplayAndAudioDevicesSupportedByInstaller;
            // Unlike RepairAsync, this builds the stage on a pool thread, which is where its
            // constructor's service resolution and observer registration run.
            // ConfigureAwait(false) lets the display call continue there too.
            var startOverInstallationViewModel = await Task.Run(() => 
                new ProgressBarViewModel(devicesToStartOverTask, DeviceOperationType.StartOver, new List<IComponent>()))
                .ConfigureAwait(false);

            await SingletonBase<MainWindowViewModel>.Instance.DisplayStageAsync(startOverInstallationViewModel).ConfigureAwait(true);
        }


        /// <summary>
        /// Corrupted and already repaired hides Repair and shows the still-issues text. Corrupted
        /// and not yet repaired shows Repair and the problems-detected text. Neither hides Repair
        /// and shows the same-driver text. Not corrupted but repaired matches no branch, so neither
        /// field is set here.
        /// </summary>
        private void SetModel(bool isAnyDeviceCorrupted, bool wasAttemptToRepair)
        {
            if (isAnyDeviceCorrupted && wasAttemptToRepair)
            {
                this._startOverModel.IsRepairButtonVisible = false;
                this._startOverModel.StartOverDescription = Lang.StillDriverIssuesView_Description;
            }

            else if (isAnyDeviceCorrupted && !wasAttemptToRepair)
            {
                this._startOverModel.IsRepairButtonVisible = true;
                this._startOverModel.StartOverDescription = Lang.CurrentDriverErrorView_DetectedSomeProblemsLabel;
            }

            else if (!isAnyDeviceCorrupted && !wasAttemptToRepair)
            {
                this._startOverModel.IsRepairButtonVisible = false;
                this._startOverModel.StartOverDescription = Lang.TheSameDriverInstallationView_Description;
            }
        }
    }
}
