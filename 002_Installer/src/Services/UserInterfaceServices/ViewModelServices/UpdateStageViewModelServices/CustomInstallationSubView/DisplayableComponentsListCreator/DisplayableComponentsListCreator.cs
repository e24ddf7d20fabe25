/*
 * Produces the final list for the custom installation view in two steps that must run in this
 * order. It first collects the displayable components, then passes them through the sorter chain,
 * which also sets the sub-component and selection flags. The collector and the sorter each log and
 * return an empty list on their own failures, so an empty result may mean there were no extras or
 * that either step failed. This method's catch covers anything else and also returns an empty
 * list.
 */
using Installer.Core.Utilities.Logging;
using Installer.Models.StageHelpers;
using Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.CustomInstallationSubView.DisplayableComponentsListCreator.DisplayableComponentsCollector;
using Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.CustomInstallationSubView.DisplayableComponentsListCreator.DisplayableComponentsSorter;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.CustomInstallationSubView.DisplayableComponentsListCreator
{
    public class DisplayableComponentsListCreator : IDisplayableComponentsListCreator
    {
        private readonly IDisplayableComponentsCollector _displayableComponentsCollector;
        private readonly IDisplayableComponentsSorter _displayableComponentsSorter;

        public DisplayableComponentsListCreator(
            IDisplayableComponentsCollector displayableComponentsCollector,
            IDisplayableComponentsSorter displayableComponentsSorter)
        {
            _displayableComponentsCollector = displayableComponentsCollector;
            _displayableComponentsSorter = displayableComponentsSorter;
        }

        public async Task<ICollection<IDisplayableComponent>> CreateAsync()
        {
            try
            {
                var displayableComponents = await _displayableComponentsCollector.CollectAsync().ConfigureAwait(false);
                // The sorter may return a different collection instance, so the result is
                // reassigned instead of being assumed sorted in place.
                displayableComponents = _displayableComponentsSorter.Sort(displayableComponents);

                return displayableComponents;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while creating list of the displayable components.");
            }

            return new List<IDisplayableComponent>();
        }
    }
}
