using Autofac;
using Installer.Core.Models.Enums;
using Installer.Models;
using Installer.MVVM.Common;
using Installer.Services.ApplicationServices.AppCloser;
using Installer.Services.UserInterfaceServices.CustomDialogService;
using System.ComponentModel;

namespace Installer.ViewModels
{
    /// <summary>
    /// Vm that handles view-model connection of <see cref="WarningDialogBoxModel"/> containing data of the dialog box.
    /// </summary>
    public class WarningDialogBoxViewModel : ICustomDialogClose, INotifyPropertyChanged
    {
        #region Private Members

        /// <summary>
        /// The model is shared by reference, so every property setter below writes straight into it
        /// and the caller's model object sees the change.
        /// </summary>
        private readonly WarningDialogBoxModel _customDialogModel;

        /// <summary>
        /// Resolved from the static container while the field initializer runs, so the container
        /// has to be built before any dialog view model is created.
        /// </summary>
        private readonly IAppCloser _appCloser = ContainerConfig.Container.Resolve<IAppCloser>();

        #endregion //Private Members

        #region ctor

        /// <summary>
        /// Constructor for <see cref="WarningDialogBoxViewModel"/> object.
        /// Initialize commands and assigns each one with delegate that will be executed when a command is invoked.
        /// </summary>
        /// <param name="dialogModel">Model of the dialog box</param>
        public WarningDialogBoxViewModel(WarningDialogBoxModel dialogModel)
        {
            _customDialogModel = dialogModel;

            // Closing via the X ends the whole application with an exception exit code instead of
            // raising CloseRequested, so whoever is waiting on the dialog never gets a result.
            CloseAppCmd = new RelayCommand(() => _appCloser.CloseApp(true, WinExitCodes.ERROR, false));
            YesCmd = new RelayCommand(Yes);
            NoCmd = new RelayCommand(No);
            // Ok is wired to the same delegate as Yes, so pressing Ok reports isDataSucceeded
            // true, exactly like Yes.
            OkCmd = new RelayCommand(Yes);
            // Cancel behaves like the X button and shuts the app down with an exception exit code;
            // only Yes, No and Ok close the dialog through CloseRequested.
            CancelCmd = new RelayCommand(() => _appCloser.CloseApp(true, WinExitCodes.ERROR, false));
        }

        #endregion //ctor


        #region Events

        /// <summary>
        /// Event that is responsible for closing current dialog.
        /// </summary>
        public event System.EventHandler<CustomDialogClosedEventArgs>? CloseRequested;

        #endregion //Events


        #region Properties

        /// <summary>
        /// <see cref="IRelayCommand"/> command that is responsible for closing the application, used by the user's click
        /// on the X button on the warning dialog.
        /// </summary>
        public IRelayCommand CloseAppCmd { get; }

        /// <summary>
        /// <see cref="IRelayCommand"/> command that is responsible for starting operations in accordance with the user's click
        /// on the Yes button on the warning dialog.
        /// </summary>
        public IRelayCommand YesCmd { get; }

        /// <summary>
        /// <see cref="IRelayCommand"/> command that is responsible for starting operations in accordance with the user's click
        /// on the No button on the warning dialog.
        /// </summary>
        public IRelayCommand NoCmd { get; }

        /// <summary>
        /// <see cref="IRelayCommand"/> command that is responsible for starting operations in accordance with the user's click
        /// on the Ok button on the warning dialog.
        /// </summary>
        public IRelayCommand OkCmd { get; }

        /// <summary>
        /// <see cref="IRelayCommand"/> command that is responsible for starting operations in accordance with the user's click
        /// on the Cancel button on the warning dialog.
        /// </summary>
        public IRelayCommand CancelCmd { get; }

        /// <summary>
        /// Proper dialog header associated with the particular WarningDialogBox instance.
        /// </summary>
        public string DialogHeaderText
        {
            get => _customDialogModel.Header;
            set
            {
                // The model is written before the change notification, so a binding that re-reads
                // on PropertyChanged picks up the new header.
                _customDialogModel.Header = value;
                OnPropertyChanged(nameof(DialogHeaderText));
            }
        }

        /// <summary>
        /// Proper dialog description associated with the particular WarningDialogBox instance.
        /// </summary>
        public string DialogDescriptionText
        {
            get => _customDialogModel.Description;
            set
            {
                _customDialogModel.Description = value;
                OnPropertyChanged(nameof(DialogDescriptionText));
            }
        }

        /// <summary>
        /// Property informing whether a particular dialog button is visible.
        /// </summary>
        public bool IsYesButtonVisible
        {
            get => _customDialogModel.IsYesButtonVisible;
            set
            {
                // Visibility flags are not compared with the old value; every assignment raises
                // PropertyChanged even when nothing changed.
                _customDialogModel.IsYesButtonVisible = value;
                OnPropertyChanged(nameof(IsYesButtonVisible));
            }
        }

        /// <summary>
        /// Property informing whether a particular dialog button is visible.
        /// </summary>
        public bool IsNoButtonVisible
        {
            get => _customDialogModel.IsNoButtonVisible;
            set
            {
                _customDialogModel.IsNoButtonVisible = value;
                OnPropertyChanged(nameof(IsNoButtonVisible));
            }
        }

        /// <summary>
        /// Property informing whether a particular dialog button is visible.
        /// </summary>
        public bool IsCancelButtonVisible
        {
            get => _customDialogModel.IsCancelButtonVisible;
            set
            {
                _customDialogModel.IsCancelButtonVisible = value;
                OnPropertyChanged(nameof(IsCancelButtonVisible));
            }
        }

        /// <summary>
        /// Property informing whether a particular dialog button is visible.
        /// </summary>
        public bool IsOkButtonVisible
        {
            get => _customDialogModel.IsOkButtonVisible;
            set
            {
                _customDialogModel.IsOkButtonVisible = value;
                OnPropertyChanged(nameof(IsOkButtonVisible));
            }
        }

        #endregion //Properties


        #region Events

        /// <summary>
        /// Event handler used for reflecting changes on altered properties.
        /// </summary>
        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Invokes this event when property has changed.
        /// </summary>
        /// <param name="propertyName">Indicates property that has changed.</param>
        protected void OnPropertyChanged(string propertyName) =>
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        #endregion Events


        #region Commands Delegates

        /// <summary>
        /// Indicates that the dialog has been closed as a result of the user actively pressing the Yes button and raises the OnRequestClose event.
        /// </summary>
        private void Yes() => CloseRequested?.Invoke(this, new CustomDialogClosedEventArgs(isDataSucceeded: true));

        /// <summary>
        /// Indicates that the dialog has been closed as a result of the user actively pressing the No button and raises the OnRequestClose event.
        /// </summary>
        private void No() => CloseRequested?.Invoke(this, new CustomDialogClosedEventArgs(isDataSucceeded: false));

        #endregion //Commands Delegates
    }
}
