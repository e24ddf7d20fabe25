/*
 * Contract that asynchronously gathers the IDisplayableComponent items for the custom installation
 * list; which components qualify is left to the implementation.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Installer.Models.StageHelpers;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.CustomInstallationSubView.DisplayableComponentsListCreator.DisplayableComponentsCollector
{
    public interface IDisplayableComponentsCollector
    {
        Task<ICollection<IDisplayableComponent>> CollectAsync();
    }
}
