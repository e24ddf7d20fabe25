using System;
using System.Diagnostics;
using Installer.Core.Utilities.Logging;

namespace Installer.Services.UserInterfaceServices.Helpers
{
    public class BrowserLinkOpener : IBrowserLinkOpener
    {
        /// <summary>
        /// Hands the link to the shell, which opens it in the default browser; a failure is only
        /// logged.
        /// </summary>
        public void OpenLinkInBrowser(object link)
        {
            try
            {
                using var process = Process.Start(new ProcessStartInfo(link.ToString()) { UseShellExecute = true });
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, $"Something went wrong while opening the link \"{link}\" in the browser.");
            }
        }
    }
}
