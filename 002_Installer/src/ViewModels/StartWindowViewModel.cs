using Autofac;
using Installer.Core.Models.Enums;
using Installer.MVVM.Common;
using Installer.Services.ApplicationServices.AppCloser;
using Installer.Utilities;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace Installer.ViewModels
{
    /// <summary>
    /// View model for the start window. It starts the background video and builds the main window
    /// view model while the start window is shown.
    /// </summary>
    public class StartWindowViewModel : IDisposable
    {
        #region Fields

        /// <summary>Uses to determine if this instance was previously disposed</summary>
        private bool _disposedValue;

        /// <summary>Uses to close the installer correctly</summary>
        private readonly IAppCloser _appCloser = ContainerConfig.Container.Resolve<IAppCloser>();

        /// <summary>
        /// Created unstarted, so MainWindowViewModel.Instance is built only once Start is called
        /// after the window loads.
        /// </summary>
        private readonly Task<MainWindowViewModel> _prepareNextWindowTask =
            new Task<MainWindowViewModel>(() => MainWindowViewModel.Instance);

        #endregion


        #region Constructors

        public StartWindowViewModel()
        {
            CloseAppCmd = new RelayCommand(CloseApp);
            BeginInstallationAsyncCmd = new AsyncCommand(BeginInstallationAsync);
            WindowLoadedAsyncCmd = new AsyncCommand(PrepareMainWindowViewModelAsync);
        }

        #endregion


        #region Properties

        /// <summary>Gets or sets command to close the installer</summary>
        public IRelayCommand CloseAppCmd { get; private set; }


        /// <summary>Gets or sets command to begin installation</summary>
        public IAsyncCommand BeginInstallationAsyncCmd { get; private set; }


        /// <summary>Gets or sets command to prepare main window</summary>
        public IAsyncCommand WindowLoadedAsyncCmd { get; private set; }

        #endregion


        #region Methods


        #region Methods that implement the IDisposable pattern

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        protected virtual void Dispose(bool disposing)
        {
            if (_disposedValue)
                return;

            // Task.Dispose throws InvalidOperationException if the task has not completed, so an
            // unstarted or running task is left to the garbage collector.
            if (disposing && _prepareNextWindowTask.IsCompleted)
                _prepareNextWindowTask.Dispose();

            _disposedValue = true;
        }

        #endregion


        #region ICommand

        /// <summary>Closes an installer from UI</summary>
        private void CloseApp() => _appCloser.CloseApp(true, WinExitCodes.CLOSED_BY_USER);


        /// <summary>Prepares main window</summary>
        private async Task PrepareMainWindowViewModelAsync()
        {
            // The video is started only when the static background is not forced.
            if (!GeneralViewModel.Instance.ForceStaticBackground)
            {
                GeneralViewModel.Instance.InitializeMediaPlayer();
                GeneralViewModel.Instance.MediaPlayerOfBackground?.Play();
            }

            // A task can be started only once. A second call throws InvalidOperationException.
            _prepareNextWindowTask.Start();
            await _prepareNextWindowTask.ConfigureAwait(false);
        }


        /// <summary>Begins installation</summary>
        private async Task BeginInstallationAsync()
        {
            // If the window-loaded command has not started the task yet, this waits until it does.
            var mainWindowViewModel = await _prepareNextWindowTask;

            App.InstallerMainWindow.DataContext = mainWindowViewModel;
            App.InstallerMainWindow.Show();

            // Closes every window that is not active, which is expected to include the start
            // window. This relies on the main window being active after Show.
            Application.Current.Windows
                        .OfType<Window>()
                        .Where(x => !x.IsActive)
                        .ToList()
                        .ForEach(win => win?.Close());
        }
        #endregion


        #endregion
    }
}
