using System;
using System.Threading.Tasks;
using Installer.Core.Utilities.Logging;
using Installer.MVVM.Common;

namespace Installer.Models.Extensions
{
    public static class TaskExtensions
    {
        /// <summary>
        /// Awaits the task without blocking the caller. An exception goes to the handler, or to the
        /// log when there is none, so it is never lost.
        /// </summary>
        public static async void FireAndForgetSafeAsync(this Task task, IExceptionHandler handler = null)
        {
            try
            {
                await task;
            }
            catch (Exception ex)
            {
                if (handler is null)
                {
                    Logger.Exception(ex);
                }
                else
                {
                    handler.HandleError(ex);
                }
            }
        }
    }
}
