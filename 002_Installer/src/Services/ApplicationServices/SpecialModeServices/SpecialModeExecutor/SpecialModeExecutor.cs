using System;
using System.Threading.Tasks;
using System.Windows;
using Installer.Core.Models.Enums;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Utilities.Logging;
using Installer.Services.ApplicationServices.AppCloser;
using Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder;
using Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes;
using Installer.Views;

namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeExecutor
{
    public class SpecialModeExecutor : ISpecialModeExecutor
    {
	    private readonly IArgsParserService _argsParserService;
	    private readonly IAppCloser _appCloser;
	    private readonly ISpecialModeFinder _specialModeFinder;

	    public SpecialModeExecutor(IArgsParserService argsParserService, IAppCloser appCloser, ISpecialModeFinder specialModeFinder)
	    {
		    _argsParserService = argsParserService ?? throw new ArgumentNullException(nameof(argsParserService));
		    _appCloser = appCloser ?? throw new ArgumentNullException(nameof(appCloser));
		    _specialModeFinder = specialModeFinder ?? throw new ArgumentNullException(nameof(specialModeFinder));
	    }

	    /// <summary>
	    /// Runs a special mode only when the finder allows it. Exceptions are logged and swallowed,
	    /// so startup continues even if the mode fails.
	    /// </summary>
	    public async Task StartSpecialModeIfNeededAsync(StartWindow startWindow)
	    {
		    try
		    {
			    if (_specialModeFinder.CanRunSpecialMode())
			    {
				    IMode? specialMode = _specialModeFinder.ModeToExecute;

					// The mode is shown before it executes so that progress reporting has a
					// visible window. The finder returned true for CanRunSpecialMode, and the
					// null-forgiving operator relies on that to mean ModeToExecute is set.
					StartUIIfNeeded(startWindow, specialMode!);

					LogSpecialModeStart(specialMode!);

					// ConfigureAwait(true) ensures that the continuation runs on the original UI SynchronizationContext.
					// This is important to keep modifications to UI-bound objects (e.g., progress reporting)
					// strictly on the UI thread, preventing cross-thread violations.
					WinExitCodes specialModeResult = await specialMode!.ExecuteModeAsync().ConfigureAwait(true);

					// Logging happens before shutdown, because closing the app may end the process
					// before any later line runs.
					LogSpecialModeSummary(specialModeResult, specialMode);

					ShutdownAppIfNeeded(specialModeResult, specialMode);
				}
		    }
		    catch (Exception ex)
		    {
			    Logger.Exception(ex, "Something went wrong while starting special mode.");
		    }
	    }

	    private static void LogSpecialModeStart(IMode specialMode)
	    {
		    Logger.Message(specialMode.LogOnStartMessage);
	    }

	    private static void LogSpecialModeSummary(WinExitCodes specialModeResult, IMode specialMode)
	    {
		    // A success that needs a reboot still counts as success for the summary. Every other
		    // exit code selects the failure message.
		    string resultMessage = specialModeResult is WinExitCodes.SUCCESS or WinExitCodes.REBOOT_REQUIRED
			    ? specialMode.LogOnSuccessMessage
			    : specialMode.LogOnFailureMessage;

		    Logger.Message(resultMessage);
	    }

	    // Start Window is used for showing user interface if needed. There may no be Start Window if mode does not need UI.
	    private static void StartUIIfNeeded(Window? startWindow, IMode mode)
	    {
		    try
		    {
			    if (mode.NeedsUI)
			    {
				    // If mode needs UI the Start Window cannot be NULL.
				    if (startWindow is null)
				    {
					    throw new InvalidOperationException("Cannot start special mode with User Interface. Window is NULL.");
				    }

				    startWindow.Show();
			    }
		    }
		    catch (Exception ex)
		    {
			    Logger.Exception(ex, $"Something went wrong while starting user interface for special mode. Mode = {mode.ToString() ?? "NULL"}");
		    }
	    }

	    private void ShutdownAppIfNeeded(WinExitCodes specialModeResult, IMode mode)
	    {
		    try
		    {
			    if (mode.AfterExecutionNeedsClosing)
			    {
				    // The reboot request comes from the command-line switches, not from the mode's
				    // own result.
				    bool rebootRequired = _argsParserService.ParsedSwitches.RebootRequired;

					// Shutdown the app is impossible to do on other thread than UI thread.
					_appCloser.CloseApp(true, specialModeResult, rebootRequired);
				}
		    }
		    catch (Exception ex)
		    {
			    Logger.Exception(ex, $"Something went wrong while shutting down application for special mode. Mode = {mode.ToString() ?? "NULL"}");
		    }
	    }
    }
}
