/*
 * Contract that toggles a component's checkbox in the custom installation list, with one method
 * for a click on its text block and one for a direct toggle.
 */
using Installer.Models.ServiceModels;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.CustomInstallationSubView
{
    public interface IComponentListCheckboxSelector
    {
        void SwitchCheckBoxStateFromTextBlock(ComponentListInfo componentListInfo);
        void SwitchCheckBoxState(ComponentListInfo componentListInfo);
    }
}
