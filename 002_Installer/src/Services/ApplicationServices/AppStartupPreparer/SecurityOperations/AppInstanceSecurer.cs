/*
 * Allows only one running installer by creating a named mutex. The process that creates it passes,
 * and any later process that finds the name already present fails. The result and the Mutex live
 * in static fields, so the check runs once per process and the Mutex object stays referenced.
 */
using System;
using System.Threading;
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.Core.Utilities.Logging;
using Installer.Models;

namespace Installer.Services.ApplicationServices.AppStartupPreparer.SecurityOperations
{
    public sealed class AppInstanceSecurer : IAppStartupSecurer
    {
        private static Mutex? _initialiseMutex;
        private static bool? _isNewInstance;

        public int OperationExecutionOrder => 2;
        
        /// <summary>
        /// It runs at order 2, before LoggerPreparer, so its failure message is not logged.
        /// </summary>
        public bool CanUseLogger => false;
        
        public bool ShutdownAfterFailed => false;

        public string MessageWhenSecurerBroken => "The application cannot be started. Only one installer instance can be run at once.";

        public AppStartupSecurerType AppStartupSecurerType => AppStartupSecurerType.AppInstance;

	    public HandledStartupErrorModel? ErrorModel => new HandledStartupErrorModel
		{
			Header = Lang.AppStartupProtector_AppInstanceHeader,
			Description = Lang.AppStartupProtector_AppInstanceInfo
		};

		private static bool? IsFirstAppLaunched
        {
            get
            {
	            if (_isNewInstance.HasValue)
		        {
			        return _isNewInstance;
		        }

                try
                {
	                // initiallyOwned asks to own the mutex at creation. createdNew is false when
	                // another process has already created a mutex with this name.
	                _initialiseMutex = new Mutex(initiallyOwned: true, "InstallerInstance", out bool createdNew);
	                _isNewInstance = createdNew;
						
	                return _isNewInstance;
				}
                catch (Exception ex)
                {
	                if (!Logger.IsLoggerPrepared)
	                {
						throw;
	                }

					Logger.Exception(ex, "Something went wrong while checking if application is running the second instance of the installer.");
                }

                // A failed creation caches nothing, so the next read tries again, and Execute
                // turns this null into false.
                return _isNewInstance = null;
            }
        }

        public bool Execute()
        {
            bool? isFirstAppLaunched = IsFirstAppLaunched;
			return isFirstAppLaunched.GetValueOrDefault();
        }
    }
}
