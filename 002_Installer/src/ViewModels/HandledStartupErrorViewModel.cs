using Autofac;
using Installer.Core.Models.Enums;
using Installer.Models;
using Installer.MVVM.Common;
using Installer.Services.ApplicationServices.AppCloser;
using System.ComponentModel;

namespace Installer.ViewModels
{
    /// <summary>
    /// View model for the startup error window. Both commands end the application with the
    /// ERROR exit code.
    /// </summary>
    public class HandledStartupErrorViewModel : INotifyPropertyChanged
    {
        #region For implementing INotifyPropertyChanged

        /// <inheritdoc cref="INotifyPropertyChanged.PropertyChanged"/>
        public event PropertyChangedEventHandler? PropertyChanged;

        #endregion


        #region Fields

        /// <summary>Error's model</summary>
        private readonly HandledStartupErrorModel _errorModel;


        /// <summary>App closer</summary>
        private readonly IAppCloser _appCloser = ContainerConfig.Container.Resolve<IAppCloser>();

        #endregion


        #region Constructors

        /// <summary>Constructor of class</summary>
        /// <param name="errorModel">Error's model</param>
        public HandledStartupErrorViewModel(HandledStartupErrorModel errorModel)
        {
            _errorModel = errorModel;

            // The close button and OK make the same call, so either way the process exits with
            // ERROR.
            CloseAppCmd = new RelayCommand(() => _appCloser.CloseApp(false, WinExitCodes.ERROR, false));
            OkCmd = new RelayCommand(() => _appCloser.CloseApp(false, WinExitCodes.ERROR, false));
        }

        #endregion


        #region Properties

        /// <summary>Gets command to close crash form</summary>
        public IRelayCommand CloseAppCmd { get; }


        /// <summary>Gets command to close crash form</summary>
        public IRelayCommand OkCmd { get; }


        /// <summary>Gets or sets error's header text</summary>
        public string? HeaderText
        {
            get => _errorModel.Header;
            set
            {
                // Setters write through to the model, so the model always holds the text that is
                // shown.
                _errorModel.Header = value;
                OnPropertyChanged(nameof(HeaderText));
            }
        }


        /// <summary>Gets or sets error's description text</summary>
        public string? DescriptionText
        {
            get => _errorModel.Description;
            set
            {
                _errorModel.Description = value;
                OnPropertyChanged(nameof(DescriptionText));
            }
        }

        #endregion


        #region Methods

        /// <summary>Engages <see cref="PropertyChanged"/> event with the needed functional</summary>
        /// <param name="propertyName">Property that has changed</param>
        protected void OnPropertyChanged(string propertyName) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        #endregion
    }
}
