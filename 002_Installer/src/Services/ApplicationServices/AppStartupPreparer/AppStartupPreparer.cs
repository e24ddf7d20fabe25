/*
 * Runs the injected startup operations one at a time in ascending OperationExecutionOrder and
 * reports the outcome as a nullable bool. It returns true when every operation succeeds, false at
 * the first one that returns false, and null when an exception is caught after the logger is
 * ready. A failing operation that is also an IAppStartupSecurer first gets its message logged, and
 * then either an error window is shown or, in quiet startup, the app is closed. Operations flagged
 * ShutdownAfterFailed close the app with ERROR_BAD_COMMAND. Once one operation fails, no later
 * operation runs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Installer.Core.Models.Enums;
using Installer.Core.Utilities.Logging;
using Installer.Models;
using Installer.Services.ApplicationServices.AppCloser;
using Installer.Services.ApplicationServices.AppStartupDefiner;
using Installer.Services.ApplicationServices.AppStartupPreparer.SecurityOperations;
using Installer.ViewModels;
using Installer.Views;

namespace Installer.Services.ApplicationServices.AppStartupPreparer
{
	/// <summary>
	/// Class that executes all operations that needs to be done at the app startup.
	/// </summary>
    public class AppStartupPreparer : IAppStartupPreparer
    {
	    private readonly IEnumerable<IStartupOperation> _startupOperations;
        private readonly IAppStartupTypeDefiner _appStartupTypeDefiner;
        private readonly IAppCloser _appCloser;

        public AppStartupPreparer(IEnumerable<IStartupOperation> startupOperations, 
                                  IAppStartupTypeDefiner appStartupTypeDefiner,
                                  IAppCloser appCloser)
        {
			_startupOperations = startupOperations ?? throw new ArgumentNullException(nameof(startupOperations));
	        _appStartupTypeDefiner = appStartupTypeDefiner ?? throw new ArgumentNullException(nameof(appStartupTypeDefiner));
	        _appCloser = appCloser ?? throw new ArgumentNullException(nameof(appCloser));
        }

        public bool? ExecuteOperations()
        {
			// OrderBy is stable, so operations with the same order value keep their injection
			// order. For example, CommandLinePreparer (0) runs before AppInstanceSecurer (2) and
			// LoggerPreparer (3), which run before the securers at 5 to 7.
			foreach (IStartupOperation operation in _startupOperations.OrderBy(o => o.OperationExecutionOrder))
			{
				try
				{
					if (operation is null)
					{
						throw new InvalidOperationException();
					}

					bool operationResult = operation.Execute();

					if (operationResult is false)
					{
						if (operation is IAppStartupSecurer securer)
						{
							InformUserAboutBrokenSecurer(securer);
						}

						// AppInstanceSecurer, AppLocationSecurer, BitLockerSecurer and TpmSecurer
						// all return false here, so for them any closing comes from
						// InformUserAboutBrokenSecurer.
						if (operation.ShutdownAfterFailed)
						{							
							_appCloser.CloseApp(false, WinExitCodes.ERROR_BAD_COMMAND, false);
						}

						return false;
					}
				}
				catch (Exception ex)
				{
					// Before the logger is prepared, an exception cannot be recorded, so it
					// propagates to the caller instead of becoming a null result.
					if (!Logger.IsLoggerPrepared)
					{
						throw;
					}

					Logger.Exception(ex, "Something went wrong while executing all startup operations.");
		            return null;
				}
			}

			return true;
        }

        private void InformUserAboutBrokenSecurer(IAppStartupSecurer securer)
        {
	        if (securer.CanUseLogger)
	        {
				if (Logger.IsLoggerPrepared)
				{
					Logger.Message(securer.MessageWhenSecurerBroken);
				}
	        }

            StartUpType? appStartUpMode = _appStartupTypeDefiner.StartUpMode;

            // In quiet startup no window is shown, so the app closes at once with the code the
            // window's buttons give.
            if (appStartUpMode != StartUpType.Quiet)
	        {
		        var handledStartupErrorWindow = new HandledStartupErrorWindow();
		        var handledStartupErrorViewModel = new HandledStartupErrorViewModel(securer.ErrorModel);

		        handledStartupErrorWindow.DataContext = handledStartupErrorViewModel;

				handledStartupErrorWindow.Show();
			}
	        else
	        {
		        _appCloser.CloseApp(false, WinExitCodes.ERROR, false);
	        }
        }
    }
}
