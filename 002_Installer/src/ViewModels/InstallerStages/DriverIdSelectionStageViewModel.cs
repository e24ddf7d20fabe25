using Installer.Models.Enums;
using Installer.Models.InstallationStages;
using Installer.MVVM.Common;
using Installer.Utilities;
using System.Threading.Tasks;

namespace Installer.ViewModels.InstallerStages
{
    /// <summary>
    /// View-model connection for the <see cref="Stages.DriverIdSelectionStage"/>.
    /// </summary>
    public class DriverIdSelectionStageViewModel : BaseViewModel
    {
        #region Private Members

        /// <summary>
        /// The flag in this model is the only state the stage keeps; it is read and written only
        /// through IsDriverDetailsVisible.
        /// </summary>
        private readonly DriverIDSelectingModel _driverIdSelectingModel;

        #endregion //Private Members


        #region Properties

        public override LoadingBarStepType AssignedBarStepType => LoadingBarStepType.Setup;

        #endregion //Properties


        #region ctor

        /// <summary>
        /// Constructor for the <see cref="DriverIdSelectionStageViewModel"/> object.
        /// Initializes commands and subscribes them to delegates that are invoked after they are used.
        /// </summary>
        public DriverIdSelectionStageViewModel()
        {
            _driverIdSelectingModel = new DriverIDSelectingModel();

            ExpandDriversListCmd = new RelayCommand(ExpandDriversList);
            GoToUpdateStageAsyncCmd = new AsyncCommand(GoToUpdateStageAsync);
        }

        #endregion //ctor

        #region Commands

        /// <summary>
        /// The command gets triggered when the user clicks the basic or additional components list header.
        /// Expands the driver list.
        /// </summary>
        public IRelayCommand ExpandDriversListCmd { get; private set; }

        #endregion Commands


        #region Properties

        /// <summary>
        /// The property informs whether the driver details are visible on the stage.
        /// Sets the IsDetailsInfoVisible value of the model according to the passed value.
        /// </summary>
        public bool IsDriverDetailsVisible
        {
            get => _driverIdSelectingModel.IsDetailsInfoVisible;
            set
            {
                // Assigning the same value is ignored, so no redundant PropertyChanged is raised.
                if (value == _driverIdSelectingModel.IsDetailsInfoVisible)
                {
                    return;
                }

                _driverIdSelectingModel.IsDetailsInfoVisible = value;
                OnPropertyChanged(nameof(IsDriverDetailsVisible));
            }
        }
        public IAsyncCommand GoToUpdateStageAsyncCmd { get; private set; }
        #endregion //Properties


        #region Delegates

        /// <summary>
        /// Handles transition to displaying the <see cref="Stages.UpdateInstallationStage"/> after the update button is clicked.
        /// </summary>
        private static async Task GoToUpdateStageAsync()
        {
            // The update stage is built off the UI thread, and because both awaits use
            // ConfigureAwait(false), the display call may also run off it.
            var updateInstallationStageViewModel = await Task.Run(() => new UpdateInstallationStageViewModel()).ConfigureAwait(false);

            await SingletonBase<MainWindowViewModel>.Instance.DisplayStageAsync(updateInstallationStageViewModel).ConfigureAwait(false);
        }

        /// <summary>
        /// Expand the driver list in the DriverIdSelectionStage.
        /// </summary>
        private void ExpandDriversList() => IsDriverDetailsVisible = true;

        #endregion //Delegates

     
    }
}
