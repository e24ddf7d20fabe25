namespace Installer.Services.ApplicationServices.AppCloser
{
    using System;
    using System.Diagnostics;
    using System.Windows;
    using AppExitCodeSelector;
    using Core.Models.Enums;
    using Core.Utilities.Logging;

    /// <summary>
    /// Service for cleaning components and shutting down app.
    /// </summary>
    public class AppCloser : IAppCloser
    {
        private readonly IAppExitCodeSelector _appExitCodeSelector;
        private readonly IPlatformRebooter _platformRebooter;
        private readonly IPlatformCleaner _platformCleaner;
        private readonly IUserInterfaceCloser _userInterfaceCloser;

        /// <summary>
        /// Initializes a new instance of the <see cref="AppCloser"/> class.
        /// </summary>
        /// <param name="appExitCodeSelector">Service for selecting app exit code.</param>
        /// <param name="platformRebooter">Service for reboot platform.</param>
        /// <param name="platformCleaner">Service for platform cleaning.</param>
        /// <param name="userInterfaceCloser">Service for close window in UI.</param>
        public AppCloser(
            IAppExitCodeSelector appExitCodeSelector,
            IPlatformRebooter platformRebooter,
            IPlatformCleaner platformCleaner,
            IUserInterfaceCloser userInterfaceCloser)
        {
            _appExitCodeSelector = appExitCodeSelector ?? throw new ArgumentNullException(nameof(appExitCodeSelector));
            _platformRebooter = platformRebooter ?? throw new ArgumentNullException(nameof(platformRebooter));
            _platformCleaner = platformCleaner ?? throw new ArgumentNullException(nameof(platformCleaner));
            _userInterfaceCloser = userInterfaceCloser ?? throw new ArgumentNullException(nameof(userInterfaceCloser));
        }

        /// <summary>
        /// Set by the first ShutDownApp call so repeated close requests cannot request shutdown
        /// twice.
        /// </summary>
        private bool IsClosing { get; set; }

        /// <summary>
        /// Proper close app after operations.
        /// </summary>
        /// <param name="cleanUp">Need to clean? If flag is true, job will be done.</param>
        /// <param name="exitCode">Exit code for setting.</param>
        /// <param name="reboot">Reboot machine on exit? Flag to reboot.</param>
        public void CloseApp(bool cleanUp, WinExitCodes exitCode, bool reboot = false)
        {
            try
            {
                // Windows close before cleanup and reboot; the shown cleaner and rebooter log
                // their own failures, so shutdown is still reached.
                _userInterfaceCloser.CloseAllWindows();

                if (cleanUp is true)
                {
                    _platformCleaner.CleanUpTemps();
                }

                if (reboot is true)
                {
                    // The shown rebooter only schedules a restart a few seconds ahead, so the app
                    // still exits through ShutDownApp below.
                    _platformRebooter.RebootSystem();
                }

                ShutDownApp(exitCode);
            }
            catch (Exception ex)
            {
                // An exception from any step above skips ShutDownApp.
                Logger.Exception(ex);
            }
        }

        private void ShutDownApp(WinExitCodes exitCode)
        {
            try
            {
                // A later call returns here, so the exit code of the first call is the one
                // reported.
                if (IsClosing is true)
                {
                    return;
                }

                IsClosing = true;

                var finalExitCode = _appExitCodeSelector.GetExitCode(exitCode);

                Logger.Message($"Exiting application with exit code {finalExitCode}...");

                LoggerHelpers.AddMessageWithLoggingEnd();

                Process.GetCurrentProcess().Close();

                // Shutdown has to run on the dispatcher thread, and CloseApp may be called from a
                // worker thread.
                Application.Current.Dispatcher.Invoke(() => Application.Current.Shutdown(finalExitCode));
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }
    }
}
