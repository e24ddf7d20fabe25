/*
 * Loads the XAML layout of the stage listing driver operation errors.
 */
using System.Windows.Controls;

namespace Installer.Views.Stages
{
    public partial class DriverMainOperationErrorsStage : UserControl
    {
        public DriverMainOperationErrorsStage()
        {
            InitializeComponent();
        }
    }
}
