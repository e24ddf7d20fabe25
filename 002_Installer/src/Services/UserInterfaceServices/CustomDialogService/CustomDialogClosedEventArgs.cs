using System;

namespace Installer.Services.UserInterfaceServices.CustomDialogService
{
    /// <summary>
    /// Carries the dialog result a view model asks its dialog to close with.
    /// </summary>
    public class CustomDialogClosedEventArgs : EventArgs
    {
        public CustomDialogClosedEventArgs(bool isDataSucceeded)
        {
            IsDataSucceeded = isDataSucceeded;
        }

        public bool IsDataSucceeded { get; }
    }
}
