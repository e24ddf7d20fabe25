/*
 * Collects the log file paths, passes them to the logger security service, then prepares the
 * static Logger with the same paths. It runs at order 3, after command line parsing at order 0,
 * because DeleteOldLogFile reads the parsed switches.
 */
using System;
using System.IO;
using System.Linq;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Services.Locators.LogFileLocator;
using Installer.Core.Services.Security.LoggerSecurityService;
using Installer.Core.Utilities.Logging;

namespace Installer.Services.ApplicationServices.AppStartupPreparer.OtherOperations
{
	public class LoggerPreparer : IStartupOperation
	{
        private readonly IArgsParserService _argsParserService;
        private readonly ILogFileLocator _logFileLocator;
        private readonly ILoggerSecurityService _loggerSecurityService;
		
		public bool CanUseLogger => false;
		public bool ShutdownAfterFailed => true;
		public int OperationExecutionOrder => 3;

        /// <summary>
        /// This is true only when signature verification is not disabled and no auto-install mode
        /// was given. For instance, any AutoInstallMode value makes SecureFiles receive false.
        /// </summary>
        private bool DeleteOldLogFile => !_argsParserService.ParsedSwitches.DisableDigitalSignatureVerification 
                                       && _argsParserService.ParsedSwitches.AutoInstallMode is null;

		public LoggerPreparer(IArgsParserService argsParserService, 
		                      ILogFileLocator logFileLocator, 
		                      ILoggerSecurityService loggerSecurityService)
		{
			_argsParserService = argsParserService;
			_logFileLocator = logFileLocator;
			_loggerSecurityService = loggerSecurityService;
		}

		public bool Execute()
		{
			try
			{
				// ToList enumerates the locator once, so SecureFiles and PrepareLogger receive the
				// same list.
				var logFiles = _logFileLocator.LogFilePaths.ToList();

				_loggerSecurityService.SecureFiles(logFiles, DeleteOldLogFile);
				Logger.PrepareLogger(logFiles);

				return true;
			}
			catch (IOException)
			{
				// ignore this exception.
				return true;
			}
			catch (Exception ex)
			{
				if (!Logger.IsLoggerPrepared)
				{
					throw;
				}

				Logger.Exception(ex, "Something went wrong while preparing logger.");
			}
			
			return false;
		}
    }
}
