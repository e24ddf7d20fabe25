using System;

namespace Installer.MVVM.Common
{
    /// <summary>
    /// A single hook for exceptions. What handling means is left to implementers.
    /// </summary>
    public interface IExceptionHandler
    {
        void HandleError(Exception ex);
    }
}
