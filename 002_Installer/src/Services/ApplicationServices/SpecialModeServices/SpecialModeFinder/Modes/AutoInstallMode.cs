/*
 * Runs when the auto-install switch is present. Its value is split into an operation part and a
 * stage part, with quotes removed. For the completed or failed stage it puts a summary view into
 * the main window, shows that window and closes the other inactive windows. For the
 * start-installation stage it hands control to the passive mode and returns that mode's exit code.
 * Any other input, or an exception, ends in ERROR.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Utilities.Logging;
using Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.PassiveMode;
using Installer.ViewModels;
using Installer.ViewModels.InstallerStages;
using Installer.Views;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;

namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes
{
#pragma warning disable S1200
    public sealed class AutoInstallMode : IMode
    {
        private readonly IArgsParserService _argsParserService;
        private readonly IPassiveMode? _passiveMode;

        public AutoInstallMode(IArgsParserService argsParserService, IPassiveMode? passiveMode)
        {
            _argsParserService = argsParserService;
            _passiveMode = passiveMode;
        }

        /// <summary>
        /// True whenever the switch was parsed into a non-null value, even an empty one; what the
        /// value holds is checked only in ExecuteModeAsync.
        /// </summary>
        public bool MustBeExecuted => _argsParserService.ParsedSwitches.AutoInstallMode != null;
        public bool NeedsUI => true;
        public bool AfterExecutionNeedsClosing => false;
        public string LogOnStartMessage => "AutoInstall mode has been started.";
        public string LogOnSuccessMessage => "AutoInstall mode has been successfully completed.";
        public string LogOnFailureMessage => "AutoInstall mode failed.";

        /// <summary>
        /// Parsed again on every read: the first separator-delimited part, with quotes removed, is
        /// matched to a DeviceOperationType ignoring case. The result is null when the switch is
        /// absent or the text matches no operation.
        /// </summary>
        private DeviceOperationType? InstallationOperation => ConvertToDeviceOperationType(_argsParserService.ParsedSwitches.AutoInstallMode?.Split(Constants.AutoInstallMode_SplitSeparator).FirstOrDefault()?.Replace("\"", string.Empty, StringComparison.OrdinalIgnoreCase));
        /// <summary>
        /// The second part, with quotes removed, or null when the value has no separator; a null
        /// stage matches none of the checks below, so the method returns ERROR.
        /// </summary>
        private string? InstallationStage => _argsParserService.ParsedSwitches.AutoInstallMode?.Split(Constants.AutoInstallMode_SplitSeparator).ElementAtOrDefault(1)?.Replace("\"", string.Empty, StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Shows a summary for the completed or failed stages, or hands a start-installation stage
        /// on to passive mode. An unknown operation or stage falls through to ERROR.
        /// </summary>
        public async Task<WinExitCodes> ExecuteModeAsync()
        {
            try
            {
                if (InstallationOperation.HasValue)
                {
                    // Stage checks use string ==, so they are ordinal and case-sensitive, unlike
                    // the case-insensitive operation match.
                    if (InstallationStage == Constants.AutoInstallMode_InstallationStage_Completed)
                    {
                        // Showing a summary returns SUCCESS even though the run being summarised
                        // may have failed.
                        await DisplayInstallationSummaryViewAsync(new DriverMainOperationCompleteViewModel((DeviceOperationType)InstallationOperation!, false)).ConfigureAwait(true);
                        return WinExitCodes.SUCCESS;
                    }

                    if (InstallationStage == Constants.AutoInstallMode_InstallationStage_Failed)
                    {
                        await DisplayInstallationSummaryViewAsync(new DriverMainOperationErrorsViewModel(InstallationOperation!.Value)).ConfigureAwait(true);
                        return WinExitCodes.SUCCESS;
                    }

                    // The parsed operation only has to be valid here; it is not passed on, and the
                    // passive mode's exit code is returned unchanged.
                    if (InstallationStage == Constants.AutoInstallMode_InstallationStage_StartInstallation)
                        return await _passiveMode!.ExecuteModeAsync().ConfigureAwait(true);
                }
            }
            catch (Exception exception)
            {
                // Failures in the summary views or in passive mode are logged here and fall
                // through to ERROR.
                Logger.Exception(exception, "Something went wrong while executing automatic installation mode.");
            }

            return WinExitCodes.ERROR;
        }

        private static DeviceOperationType? ConvertToDeviceOperationType(string? deviceOperationStr)
        {
            // A missing operation gives null without logging, while an unrecognised one is logged
            // as an error before null is returned.
            if (deviceOperationStr == null) return null;
            if (deviceOperationStr.Equals(Constants.AutoInstallMode_InstallationType_Update, StringComparison.OrdinalIgnoreCase)) return DeviceOperationType.Update;
            if (deviceOperationStr.Equals(Constants.AutoInstallMode_InstallationType_StartOver, StringComparison.OrdinalIgnoreCase)) return DeviceOperationType.StartOver;
            if (deviceOperationStr.Equals(Constants.AutoInstallMode_InstallationType_Uninstall, StringComparison.OrdinalIgnoreCase)) return DeviceOperationType.Uninstallation;
            Logger.Error("The specified deviceOperationStr is not handled.");

            return null;
        }

        private static async Task DisplayInstallationSummaryViewAsync(BaseViewModel resultViewModel)
        {
            // The main window gets its DataContext before the stage is displayed, and the window
            // is shown only after the stage has been set.
            App.InstallerMainWindow!.DataContext = MainWindowViewModel.Instance;
            await MainWindowViewModel.Instance.DisplayStageAsync(resultViewModel).ConfigureAwait(true);
            App.InstallerMainWindow.Show();
            // Once the main window is shown, every application window that is not active at that
            // moment is closed.
            Application.Current.Windows.OfType<Window>().Where(x => !x.IsActive).ToList().ForEach(win => win.Close());
        }
    }
#pragma warning restore S1200
}
