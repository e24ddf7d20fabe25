/*
 * Starts the WPF installer. A handler attached at startup logs exceptions raised on the UI thread
 * and marks them handled. InitialiseApp runs the startup preparer, then either passes a new start
 * window to a special mode or shows it and starts background data loading. Services are resolved
 * from the shared Autofac container in ContainerConfig. Because shutdown is explicit, each exit
 * path must end the app itself.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Autofac;
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.Readers.AdvertsReader;
using Installer.Core.Services.Readers.AdvertsReader.AdvertsImagesReader;
using Installer.Core.Utilities.Logging;
using Installer.Core.WindowsApi.CfgMgr32Api;
using Installer.Services.ApplicationServices.AppCloser;
using Installer.Services.ApplicationServices.AppExitCodeSelector;
using Installer.Services.ApplicationServices.AppStartupPreparer;
using Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeExecutor;
using Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder;
using Installer.Services.ComponentsServices.ComponentsCollector;
using Installer.Views;

namespace Installer
{
    public partial class App : Application
    {
        private static MainWindow _installerMainWindow;

        public App()
        {
            Startup += App_Startup;
        }

        /// <summary>
        /// Builds the main window on the first read and returns that same instance on every later
        /// read.
        /// </summary>
        public static MainWindow InstallerMainWindow => _installerMainWindow ?? (_installerMainWindow = new MainWindow());

        private static void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                // Setting Handled stops WPF from ending the process on this exception; if logging
                // throws first, Handled stays false and the default behaviour applies.
                Logger.Exception(e.Exception, "Unhandled exception on the UI thread.");
                e.Handled = true;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong correlated with DispatcherUnhandledException.");
            }
        }

        private static void StartCollectingDataAboutDriversAndDevicesInBackground()
        {
            ContainerConfig.Container.Resolve<IAdvertsImagesReader>().AdvertImageModels.Start();
            ContainerConfig.Container.Resolve<IAdvertsFactsReader>().AdvertFactModels.Start();
            ContainerConfig.Container.Resolve<IComponentsCollector>().AvailableExtras.Start();

            // Runs the hardware rescan on the thread pool; its bool result is discarded and
            // nothing waits for it.
            Task.Run<bool>(CfgMgr32Api.ScanForHardwareChanges);
        }

        private static void ShowFatalErrorDetailedMessageBox(Exception ex)
        {
            MessageBox.Show(ex.ToString(), Lang.InventedName_InstallerNameLabel, MessageBoxButton.OK, MessageBoxImage.Error);
        }

        private static bool RunSpecialModeIfNeeded(StartWindow startWindow)
        {
            var specialModeFinder = ContainerConfig.Container.Resolve<ISpecialModeFinder>();
            if (specialModeFinder.IsAnySpecialModeToExecute())
            {
                var specialModeExecutor = ContainerConfig.Container.Resolve<ISpecialModeExecutor>();
                // The returned value is not awaited, so true comes back as soon as the special
                // mode is started, and the start window is not shown here.
                specialModeExecutor.StartSpecialModeIfNeededAsync(startWindow);

                return true;
            }

            return false;
        }

        private static void RunNormalMode(StartWindow startWindow)
        {
            startWindow.Show();
            StartCollectingDataAboutDriversAndDevicesInBackground();
        }


        private void App_Startup(object sender, StartupEventArgs e)
        {
            DispatcherUnhandledException += App_DispatcherUnhandledException;
        }

        private void InitialiseApp(object sender, StartupEventArgs e)
        {
            try
            {
                // With explicit shutdown, closing windows does not end the process, so every path
                // below must end it deliberately.
                Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;
                var startupPreparationResult = ContainerConfig.Container.Resolve<IAppStartupPreparer>().ExecuteOperations();

                // The result is a nullable bool: true continues startup, null closes the app with
                // the error code, and false takes neither branch here.
                if (startupPreparationResult is true)
                {
                    var startWindow = new StartWindow();
                    var isSpecialModeRun = RunSpecialModeIfNeeded(startWindow);
                    if (!isSpecialModeRun)
                    {
                        RunNormalMode(startWindow);
                    }
                }
                else if (startupPreparationResult is null)
                {
                    ContainerConfig.Container.Resolve<IAppCloser>().CloseApp(false, WinExitCodes.ERROR, false);
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
                // ToString includes the stack trace, so the dialog shows full details.
                ShowFatalErrorDetailedMessageBox(ex);

                var exitCode = ContainerConfig.Container.Resolve<IAppExitCodeSelector>().GetExitCode(WinExitCodes.ERROR);
                // Environment.Exit ends the process at once, which is needed because the explicit
                // shutdown mode would otherwise keep it alive.
                Environment.Exit(exitCode);
            }
        }
    }
}
