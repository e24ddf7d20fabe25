/*
 * Loads the XAML layout of the stage showing a progress bar.
 */
using System.Windows.Controls;

namespace Installer.Views.Stages
{
    public partial class ProgressBarStage : UserControl
    {
        public ProgressBarStage()
        {
            InitializeComponent();
        }
    }
}
