/*
 * Writes the logging-start message and then a block of startup facts to the log. These are
 * auto-install state, installer version, raw arguments, UI culture, OS version, CPU clock,
 * test-signing state and Windows Media Player presence. It runs at order 4, right after
 * LoggerPreparer. With ShutdownAfterFailed true, any caught exception makes startup close the app.
 */
using System;
using Installer.Core.Helpers;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Utilities.Logging;
using Installer.Services.ApplicationServices.AppStartupPreparer.Helpers;

namespace Installer.Services.ApplicationServices.AppStartupPreparer.OtherOperations
{
    public class StartupInformer : IStartupOperation
    {
        private readonly IArgsParserService _argsParserService;
        private readonly IInstallerVersionDefiner _installerVersionDefiner;

        public StartupInformer(IArgsParserService argsParserService, IInstallerVersionDefiner installerVersionDefiner)
        {
            _argsParserService = argsParserService;
            _installerVersionDefiner = installerVersionDefiner;
        }

		public bool ShutdownAfterFailed => true;

		public int OperationExecutionOrder => 4;

		public bool Execute()
        {
	        try
	        {
		        LoggerHelpers.AddMessageWithLoggingStart();
				LogAppStartUpParameters();

				return true;
	        }
	        catch (Exception ex)
	        {
				if (!Logger.IsLoggerPrepared)
				{
					throw;
				}

				Logger.Exception(ex, "Something went wrong while logging stat-up information.");
	        }

            return false;
        }

        /// <summary>
        /// Maps the nullable test-signing flag to text: true gives "ON", false gives "OFF" and null
        /// gives "UNKNOWN".
        /// </summary>
        private static string GetTestSigningStatus()
        {
            bool? isTestSigningEnabled = SystemHelpers.IsTestSigningEnabled();

            return isTestSigningEnabled.HasValue
	            ? isTestSigningEnabled.Value ? "ON" : "OFF"
	            : "UNKNOWN";
        }

		private static string GetMediaPlayerStatus()
		{
			return SystemHelpers.MediaPlayerExists() 
				? "Installed" 
				: "Not installed";
		}

		private string GetAppVersion()
        {
	        // A missing version is logged as "NULL" rather than as an empty value.
	        return _installerVersionDefiner.InstallerVersion?.ToString() ?? "NULL";
        }

        private void LogAppStartUpParameters()
        {
	        // Only a non-null AutoInstallMode adds this line, and the mode's value itself is not
	        // logged.
	        if (_argsParserService.ParsedSwitches.AutoInstallMode is not null)
            {
                Logger.Message("Automatic installation is enabled.");
            }

            Logger.Message($"Installer version: {GetAppVersion()}");
            Logger.Message($"The application has been launched with the parameters: {GetCommandLineParams()}");
            Logger.Message($"Language of the user interface: [{Lang.Culture}].");
			Logger.Message($"Operating system specification: {Environment.OSVersion.VersionString}");
            Logger.Message($"CPU base clock: {SystemHelpers.GetProcessorMaxClock()}Mhz.");
			Logger.Message($"Test Signing: {GetTestSigningStatus()}.");
			Logger.Message($"Windows Media Player status: {GetMediaPlayerStatus()}");
		}

        /// <summary>
        /// With raw arguments ["/a", "b"] this returns "/a b", while an empty argument list gives
        /// "NULL".
        /// </summary>
        private string GetCommandLineParams()
        {
	        return _argsParserService.RawArgs.Count is not 0 
		        ? string.Join(separator: ' ', _argsParserService.RawArgs ?? Array.Empty<string>())
		        : "NULL";
        }
    }
}
