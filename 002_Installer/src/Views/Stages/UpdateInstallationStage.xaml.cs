/*
 * Loads the XAML layout of the update installation stage.
 */
using System.Windows.Controls;

namespace Installer.Views.Stages
{
    public partial class UpdateInstallationStage : UserControl
    {
        public UpdateInstallationStage()
        {
            InitializeComponent();
        }
    }
}
