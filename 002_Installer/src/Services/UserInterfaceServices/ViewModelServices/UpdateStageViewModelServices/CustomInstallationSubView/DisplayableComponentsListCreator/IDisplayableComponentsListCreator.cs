/*
 * Contract for the entry point that asynchronously produces the finished IDisplayableComponent
 * collection for the custom installation sub-view.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Installer.Models.StageHelpers;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.CustomInstallationSubView.DisplayableComponentsListCreator
{
    public interface IDisplayableComponentsListCreator
    {
        Task<ICollection<IDisplayableComponent>> CreateAsync();
    }
}
