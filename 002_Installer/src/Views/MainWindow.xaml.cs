using System.Windows;

namespace Installer.Views
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// The start window, the first window made, stays the application's main window after it
        /// closes unless this one takes over; dialogs use the main window as their owner.
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            Application.Current.MainWindow = this;
        }
    }
}
