/*
 * Mirrors a subset of WPF Window members, namely data context, dialog result, owner, position,
 * modal show and close, so that dialogs can be handled through an interface.
 */
using System;
using System.Windows;

namespace Installer.Services.UserInterfaceServices.CustomDialogService
{
    public interface ICustomDialog
    {
        Object DataContext { get; set; }
        Boolean? DialogResult { get; set; }
        Window Owner { get; set; }
        Double Top { get; set; }
        Double Left { get; set; }
        WindowStartupLocation WindowStartupLocation { get; set; }

        void Close();
        Boolean? ShowDialog();
    }
}
