/*
 * Loads the XAML layout of the stage shown while drivers are prepared.
 */
using System.Windows.Controls;

namespace Installer.Views.Stages
{
    public partial class PreparingDriversStage : UserControl
    {
        public PreparingDriversStage()
        {
            InitializeComponent();
        }
    }
}
