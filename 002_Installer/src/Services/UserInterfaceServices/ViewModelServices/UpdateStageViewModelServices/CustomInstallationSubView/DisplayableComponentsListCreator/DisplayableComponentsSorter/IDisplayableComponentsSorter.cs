/*
 * Contract that takes a collection of IDisplayableComponent items and returns a collection in
 * display order; whether it reorders in place or builds a new one is left to the implementation.
 */
using System.Collections.Generic;
using Installer.Models.StageHelpers;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.CustomInstallationSubView.DisplayableComponentsListCreator.DisplayableComponentsSorter
{
    public interface IDisplayableComponentsSorter
    {
        ICollection<IDisplayableComponent> Sort(ICollection<IDisplayableComponent> displayableComponents);
    }
}
