/*
 * Checks that the installer's executable directory is a location the path checker accepts. It
 * returns false when the directory is unknown or when an exception is caught and logged. It runs
 * at order 5, after the logger, so its failure message can be logged. ShutdownAfterFailed is
 * false, so a failure leads to the error window or, in quiet startup, to closing with the generic
 * error code.
 */
using System;
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.Locators.InstallerLocator;
using Installer.Core.Services.Security.PathSecureLocationChecker;
using Installer.Core.Utilities.Logging;
using Installer.Models;

namespace Installer.Services.ApplicationServices.AppStartupPreparer.SecurityOperations
{
    public sealed class AppLocationSecurer : IAppStartupSecurer
    {
        private readonly IInstallerLocator _installerLocator;
        private readonly IPathSecureLocationChecker _pathSecureLocationChecker;

        public AppLocationSecurer(IInstallerLocator installerLocator,
                                  IPathSecureLocationChecker pathSecureLocationChecker)
        {
	        _installerLocator = installerLocator ?? throw new ArgumentNullException(nameof(installerLocator));
	        _pathSecureLocationChecker = pathSecureLocationChecker ?? throw new ArgumentNullException(nameof(pathSecureLocationChecker));
		}

        public AppStartupSecurerType AppStartupSecurerType => AppStartupSecurerType.AppLocation;
		
		public bool ShutdownAfterFailed => false;

		public bool CanUseLogger => true;

		public string MessageWhenSecurerBroken => "The application cannot be started. Please move the installer package to non-system directory.";

		/// <summary>
		/// Each read builds a new model from the localized header and description strings.
		/// </summary>
		public HandledStartupErrorModel? ErrorModel => new HandledStartupErrorModel
		{
			Header = Lang.AppStartupProtector_UnsafeAppLocationHeader,
			Description = Lang.AppStartupProtector_UnsafeAppLocationInfo
		};

		public int OperationExecutionOrder => 5;

		public bool Execute()
        {
	        try
	        {
		        // A null directory skips the check and falls through to the false result.
		        string? installerDirectory = _installerLocator.GetInstallerExeLocation();

                if (installerDirectory != null)
                {
	                return _pathSecureLocationChecker.IsSafeLocation(installerDirectory);
                }
            }
            catch (Exception ex)
            {
	            // Before the logger is prepared, the exception is rethrown up to
	            // AppStartupPreparer, which makes the same logger check.
	            if (!Logger.IsLoggerPrepared)
	            {
		            throw;
	            }

	            Logger.Exception(ex, "Something went wrong while checking if application is located in unsafe directory.");
            }

            return false;
        }

    }
}
