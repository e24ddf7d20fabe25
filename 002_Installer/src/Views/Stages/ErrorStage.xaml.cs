/*
 * Loads the XAML layout of the stage that shows an error.
 */
using System.Windows.Controls;

namespace Installer.Views.Stages
{
    public partial class ErrorStage : UserControl
    {
        public ErrorStage()
        {
            InitializeComponent();
        }
    }
}
