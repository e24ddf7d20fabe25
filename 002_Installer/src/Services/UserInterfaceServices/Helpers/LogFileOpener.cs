/*
 * Opens the log file at the path given by the injected locator in Notepad. The work runs on a
 * thread-pool thread, and any failure is logged rather than thrown, so the returned task does not
 * fault because of it.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Installer.Core.Services.Locators.LogFileLocator;
using Installer.Core.Utilities.Logging;

namespace Installer.Services.UserInterfaceServices.Helpers
{
    public class LogFileOpener : ILogFileOpener
    {
        private readonly ILogFileLocator _logFileLocator;

        public LogFileOpener(ILogFileLocator logFileLocator)
        {
            _logFileLocator = logFileLocator ?? throw new ArgumentNullException(nameof(logFileLocator));
        }

        /// <summary>
        /// Opens the installer's own log file in Notepad; a failure is only logged.
        /// </summary>
        public Task OpenLogFileAsync()
        {
            return Task.Run(() =>
            {
                try
                {
                    // The quotes keep a path with spaces as one argument. Disposing the Process
                    // object only releases the handle and leaves Notepad running.
                    using var process = Process.Start("notepad.exe", $"\"{_logFileLocator.DefaultLogFilePath}\"");
                }
                catch (Exception ex)
                {
                    Logger.Exception(ex, "Something went wrong while opening the log file.");
                }
            });
        }
    }
}
