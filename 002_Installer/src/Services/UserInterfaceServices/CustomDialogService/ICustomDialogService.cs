/*
 * Declares a dialog service that registers view model types against view types, shows a dialog for
 * a view model instance, and sets the owning WPF Window.
 */
using System;
using System.Windows;

namespace Installer.Services.UserInterfaceServices.CustomDialogService
{
    public interface ICustomDialogService
    {
        void Register<TViewModel, TView>()
            where TViewModel : ICustomDialogClose
            where TView : ICustomDialog;

        Boolean? ShowDialog<TViewModel>(TViewModel viewModel)
            where TViewModel : ICustomDialogClose;

        void SetOwner(Window owner);
    }
}
