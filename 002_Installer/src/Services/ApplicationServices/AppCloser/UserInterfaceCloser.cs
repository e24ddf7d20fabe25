namespace Installer.Services.ApplicationServices.AppCloser
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using Core.Utilities.Logging;

    /// <summary>
    /// Closer service for window closing in UI.
    /// </summary>
    public class UserInterfaceCloser : IUserInterfaceCloser
    {
        /// <summary>
        /// Closes all opened windows of an app.
        /// </summary>
        public void CloseAllWindows()
        {
            try
            {
                Logger.Message("Closing the user interface window.");
                // ToList takes a snapshot, because each closed window leaves Application.Windows
                // during the loop. Windows are reached on the dispatcher thread, as CloseApp may
                // be called from a worker thread.
                Application.Current?.Dispatcher.Invoke(() => GetAppWindows()?.ToList().ForEach(win => win?.Close()));
            }
            catch (Exception ex)
            {
                Logger.Exception(ex);
            }
        }

        /// <summary>
        /// Without a running WPF application there is nothing to close, so an empty list is
        /// returned.
        /// </summary>
        private static IEnumerable<Window> GetAppWindows() => Application.Current?.Windows.OfType<Window>() ?? new List<Window>();
    }
}
