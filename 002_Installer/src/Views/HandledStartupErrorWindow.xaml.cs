/*
 * Loads the XAML layout of the handled startup error window.
 */
using System.Windows;

namespace Installer.Views
{
    public partial class HandledStartupErrorWindow : Window
    {
        public HandledStartupErrorWindow()
        {
            InitializeComponent();
        }
    }
}
