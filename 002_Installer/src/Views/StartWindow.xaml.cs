using System.Windows;
using Installer.ViewModels;

namespace Installer.Views
{
    public partial class StartWindow : Window
    {
        public StartWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Starts the background video and the building of the main window's view model.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e) =>
            ((StartWindowViewModel)DataContext).WindowLoadedAsyncCmd.Execute(null);
    }
}
