/*
 * Exposes a CloseRequested event that carries CustomDialogClosedEventArgs.
 */
using System;

namespace Installer.Services.UserInterfaceServices.CustomDialogService
{
    public interface ICustomDialogClose
    {
        event EventHandler<CustomDialogClosedEventArgs> CloseRequested;
    }
}
