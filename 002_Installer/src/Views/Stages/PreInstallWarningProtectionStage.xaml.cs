/*
 * Loads the XAML layout of the pre-installation warning protection stage.
 */
using System.Windows.Controls;

namespace Installer.Views.Stages
{
    public partial class PreInstallWarningProtectionStage : UserControl
    {
        public PreInstallWarningProtectionStage()
        {
            InitializeComponent();
        }
    }
}
