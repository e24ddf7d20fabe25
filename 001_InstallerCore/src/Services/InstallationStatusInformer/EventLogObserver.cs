/*
 * Writes each installation status message to the Windows Application event log as an Information
 * entry under a fixed source name.
 */
using System;
using System.Diagnostics;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.InstallationStatusInformer
{
    /// <inheritdoc />
    public class EventLogObserver : IInstallationStatusObserver
    {
        private const string SourceAppNameInEventLog = "Installer";

        /// <inheritdoc />
        public void ReactOnInstallationStatus(string status, params string[] messageParameters)
        {
            try
            {
                using EventLog eventLog = new("Application") { Source = SourceAppNameInEventLog };
                // The informer has already formatted the parameters into the status, so the text
                // is written as it arrives.
                eventLog.WriteEntry(status, EventLogEntryType.Information);
            }
            catch (Exception exception)
            {
                // Errors are logged and swallowed, so an event log problem never interrupts the
                // notification loop or the installation.
                Logger.Exception(exception, "Something went wrong while reacting on installation status in EventLog");
            }
        }
    }
}
