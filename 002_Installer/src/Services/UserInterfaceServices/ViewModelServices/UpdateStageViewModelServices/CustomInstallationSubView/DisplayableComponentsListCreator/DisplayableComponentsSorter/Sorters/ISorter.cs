using System.Collections.Generic;
using Installer.Models.StageHelpers;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.CustomInstallationSubView.DisplayableComponentsListCreator.DisplayableComponentsSorter.Sorters
{
    public interface ISorter
    {
        /// <summary>
        /// The sorters run in ascending order: sequence, group, sub-components, then selection.
        /// </summary>
        int SortingOrder { get; }

        /// <summary>
        /// One ordering rule; several may be applied in turn, each taking the previous result.
        /// </summary>
        ICollection<IDisplayableComponent> Sort(ICollection<IDisplayableComponent> displayableComponents);
    }
}
