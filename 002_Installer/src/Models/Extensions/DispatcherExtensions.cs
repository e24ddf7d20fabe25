using System;
using System.Windows.Threading;

namespace Installer.Models.Extensions
{
    public static class DispatcherExtensions
    {
        /// <summary>
        /// Runs the action on the dispatcher's thread. The caller waits for it either way, since
        /// Invoke is synchronous.
        /// </summary>
        public static void InvokeIfRequired(this Dispatcher dispatcher, Action action)
        {
            if (dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                dispatcher.Invoke(action);
            }
        }
    }
}
