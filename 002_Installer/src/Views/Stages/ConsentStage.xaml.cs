using System.Windows;
using System.Windows.Controls;
using Installer.ViewModels.InstallerStages;

namespace Installer.Views.Stages
{
    public partial class ConsentStage : UserControl
    {
        public ConsentStage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The consent is ready once it is shown, so the accept button is enabled then.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e) =>
            ((ConsentStageViewModel)DataContext).EnableAcceptBtnCmd.Execute(null);
    }
}
