/*
 * Contract that opens the link associated with the given ComponentListInfo in the custom
 * installation list.
 */
using Installer.Models.ServiceModels;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.CustomInstallationSubView
{
    public interface IComponentLinkOpener
    {
        void OpenComponentLink(ComponentListInfo componentListInfo);
    }
}
