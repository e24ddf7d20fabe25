/*
 * Contract that picks the view model to show when installation starts, based on the collection of
 * displayable components.
 */
using System.Collections.Generic;
using Installer.Models.StageHelpers;
using Installer.ViewModels;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices
{
    public interface IViewOnInstallStartSelector
    {
        BaseViewModel Select(ICollection<IDisplayableComponent> displayableComponents);
    }
}
