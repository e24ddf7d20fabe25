/*
 * Describes the error view shown when a reboot is needed before setup can go on. It offers three
 * buttons: one schedules an automatic resume of installation after the reboot, one reboots without
 * scheduling, and one closes the app with REBOOT_REQUIRED_BEFORE_SETUP. The automatic path asks
 * the startup configurator for a run-once task and, on success, closes the app and reboots. If
 * configuring returns false or throws, it pushes an installation-failed error stage onto the main
 * window instead.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.Core.Utilities.Logging;
using Installer.MVVM.Common;
using Installer.Services.ApplicationServices.AppCloser;
using Installer.Services.UserInterfaceServices.Helpers;
using Installer.Utilities;
using Installer.ViewModels;
using Installer.ViewModels.InstallerStages;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.ErrorStageViewModelServices.ExceptionViewLoader.Loaders
{
    public class AutoRebootRequired : IExceptionViewable
    {
        private readonly IAppCloser _appCloser;
        private readonly ISystemStartupConfigurator _systemStartupConfigurator;

        public AutoRebootRequired(IAppCloser appCloser, ISystemStartupConfigurator systemStartupConfigurator)
        {
            _appCloser = appCloser;
            _systemStartupConfigurator = systemStartupConfigurator;
        }

        public string Header => Lang.ExceptionView_RebootRequiredHeader;
        public string Description => Lang.ExceptionView_RebootRequiredDescription;

        /// <summary>
        /// Built anew on each read, so each call yields fresh command instances. The keys are the
        /// localized labels, so they must be distinct or the initializer throws.
        /// </summary>
        public Dictionary<string, ICommand> Buttons => new Dictionary<string, ICommand>
        {
            {
                Lang.AutoRebootRequiredView_AutoInstallBtnLabel,
                new AsyncCommand(ExecuteAutoRebootAsync)
            },
            {
                Lang.Common_RebootNow,
                new RelayCommand(() => Reboot())
            },
            {
                Lang.Common_OkLabel,
                new RelayCommand(() => _appCloser.CloseApp(true, ExitCode))
            }
        };

        /// <summary>
        /// Used only by the OK button; both reboot buttons close with REBOOT_REQUIRED instead.
        /// </summary>
        public WinExitCodes ExitCode => WinExitCodes.REBOOT_REQUIRED_BEFORE_SETUP;

        public HandledExceptionType HandledExceptionType => HandledExceptionType.AutoRebootRequired;

        private async Task ExecuteAutoRebootAsync()
        {
            try
            {
                // Only a true result closes the app and reboots; a false result and an exception
                // both fall through to the error stage below.
                if (await _systemStartupConfigurator.ConfigureRunOnceTaskForAutoInstallAsync(
                    DeviceOperationType.StartOver,
                    Constants.AutoInstallMode_InstallationStage_StartInstallation,
                    "/unsigned"
                ).ConfigureAwait(continueOnCapturedContext: true))
                {
                    _appCloser.CloseApp(true, WinExitCodes.REBOOT_REQUIRED, reboot: true);
                    return;
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while executing automatic reboot.");
            }

            // The view model is constructed on a thread-pool thread. ConfigureAwait(true) brings
            // the continuation back to the captured context before DisplayStageAsync is called on
            // the main window singleton.
            ErrorStageViewModel errorViewModel = await Task.Run(
                () => new ErrorStageViewModel(HandledExceptionType.InstallationFailed))
                    .ConfigureAwait(continueOnCapturedContext: true);

            // Display error stage view in front of the view from which it was called from.
            await SingletonBase<MainWindowViewModel>.Instance
                .DisplayStageAsync(errorViewModel)
                .ConfigureAwait(continueOnCapturedContext: true);
        }

        /// <summary>
        /// Reboot now without setting up the automatic resume, and close with the
        /// REBOOT_REQUIRED code.
        /// </summary>
        private void Reboot()
        {
            _appCloser.CloseApp(true, exitCode: WinExitCodes.REBOOT_REQUIRED, reboot: true);
        }
    }
}
