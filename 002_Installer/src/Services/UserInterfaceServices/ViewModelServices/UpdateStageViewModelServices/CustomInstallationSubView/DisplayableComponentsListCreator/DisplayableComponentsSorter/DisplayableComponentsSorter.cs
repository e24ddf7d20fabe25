/*
 * Chains independent ISorter steps into one pipeline. The sorters shown alongside it use
 * SortingOrder 0 for sequence, 1 for grouping, 2 for sub-component flags and 3 for selection
 * flags, so later steps see the earlier ordering. Each step catches its own errors and returns an
 * empty list, which the remaining steps then receive, so one failing step empties the final
 * result.
 */
using Installer.Core.Utilities.Logging;
using Installer.Models.StageHelpers;
using Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.CustomInstallationSubView.DisplayableComponentsListCreator.DisplayableComponentsSorter.Sorters;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.CustomInstallationSubView.DisplayableComponentsListCreator.DisplayableComponentsSorter
{
    /// <summary>
    /// Runs every registered sorter in ascending SortingOrder, each one taking the previous
    /// output.
    /// </summary>
    public class DisplayableComponentsSorter : IDisplayableComponentsSorter
    {
        private readonly IEnumerable<ISorter> _componentSorters;

        public DisplayableComponentsSorter(IEnumerable<ISorter> componentSorters)
        {
            _componentSorters = componentSorters;
        }

        public ICollection<IDisplayableComponent> Sort(ICollection<IDisplayableComponent> displayableComponents)
        {
            try
            {
                // OrderBy is stable, so sorters with equal SortingOrder run in the order they were
                // injected.
                foreach (var componentSorter in _componentSorters.OrderBy(s => s.SortingOrder))
                {
                    displayableComponents = componentSorter.Sort(displayableComponents);
                }

                return displayableComponents;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while sorting displayable components.");
            }

            return new List<IDisplayableComponent>();
        }
    }
}
