/*
 * Loads the XAML layout of the stage for starting installation over.
 */
using System.Windows.Controls;

namespace Installer.Views.Stages
{
    public partial class StartOverInstallationStage : UserControl
    {
        public StartOverInstallationStage()
        {
            InitializeComponent();
        }
    }
}
