/*
 * Loads the XAML layout of the stage shown when the driver operation completes.
 */
using System.Windows.Controls;

namespace Installer.Views.Stages
{
    public partial class DriverMainOperationCompleteStage : UserControl
    {
        public DriverMainOperationCompleteStage()
        {
            InitializeComponent();
        }
    }
}
