/*
 * Loads the XAML layout of the driver ID selection stage.
 */
using System.Windows.Controls;

namespace Installer.Views.Stages
{
    public partial class DriverIdSelectionStage : UserControl
    {
        public DriverIdSelectionStage()
        {
            InitializeComponent();
        }
    }
}
