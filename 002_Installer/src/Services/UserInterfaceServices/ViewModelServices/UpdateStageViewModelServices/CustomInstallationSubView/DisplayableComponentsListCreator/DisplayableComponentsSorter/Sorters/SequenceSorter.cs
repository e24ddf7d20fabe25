/*
 * First pipeline step: orders entries by their component Sequence value into a new list. OrderBy
 * is stable, so entries with equal Sequence keep the collector's order. A null input throws inside
 * the try, and the method returns an empty list.
 */
using Installer.Core.Utilities.Logging;
using Installer.Models.StageHelpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.CustomInstallationSubView.DisplayableComponentsListCreator.DisplayableComponentsSorter.Sorters
{
    public class SequenceSorter : ISorter
    {
        public int SortingOrder => 0;

        public ICollection<IDisplayableComponent> Sort(ICollection<IDisplayableComponent> displayableComponents)
        {
            try
            {
                return displayableComponents.OrderBy(e => e.ComponentDetails.Sequence).ToList();
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while sorting components by sequence.");
            }

            return new List<IDisplayableComponent>();
        }
    }
}
