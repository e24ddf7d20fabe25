/*
 * Loads the XAML layout of the warning window, which is shown as a custom dialog through
 * ICustomDialog.
 */
using System.Windows;
using Installer.Services.UserInterfaceServices.CustomDialogService;

namespace Installer.Views
{
    public partial class WarningWindow : Window, ICustomDialog
    {
        public WarningWindow()
        {
            InitializeComponent();
        }
    }
}
