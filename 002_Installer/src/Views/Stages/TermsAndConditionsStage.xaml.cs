/*
 * Loads the XAML layout of the terms and conditions stage.
 */
using System.Windows.Controls;

namespace Installer.Views.Stages
{
    public partial class TermsAndConditionsStage : UserControl
    {
        public TermsAndConditionsStage()
        {
            InitializeComponent();
        }
    }
}
