/*
 * Asks Windows to restart the machine by starting shutdown.exe, and logs the request; any failure
 * to start the process is logged rather than thrown.
 */
namespace Installer.Services.ApplicationServices.AppCloser
{
    using System;
    using System.Diagnostics;
    using Core.Utilities.Logging;

    /// <summary>
    /// Service for rebooting machine.
    /// </summary>
    public class PlatformRebooter : IPlatformRebooter
    {
        /// <summary>
        /// Reboots current platform.
        /// </summary>
        public void RebootSystem()
        {
            try
            {
                Logger.Message("Rebooting system...");
                // The -r switch requests a restart and -t 3 sets a three-second delay;
                // Process.Start does not wait, so the caller keeps running during that delay.
                Process.Start("shutdown.exe", "-r -t 3");
            }
            catch (Exception ex)
            {
                // Not rethrown, so a failed reboot request does not stop the caller's close
                // sequence.
                Logger.Exception(ex);
            }
        }
    }
}
