/*
 * Loads the XAML layout of the uninstall stage.
 */
using System.Windows.Controls;

namespace Installer.Views.Stages
{
    public partial class UninstallStage : UserControl
    {
        public UninstallStage()
        {
            InitializeComponent();
        }
    }
}
