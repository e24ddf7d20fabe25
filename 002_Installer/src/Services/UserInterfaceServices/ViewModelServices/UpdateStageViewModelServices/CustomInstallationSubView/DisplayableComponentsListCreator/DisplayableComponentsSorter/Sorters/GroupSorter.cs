/*
 * Second pipeline step: regroups the sequence-ordered list so that entries of the same group sit
 * together, each group led by its entry whose Name equals its GroupName.
 */
using Installer.Core.Utilities.Logging;
using Installer.Models.StageHelpers;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.CustomInstallationSubView.DisplayableComponentsListCreator.DisplayableComponentsSorter.Sorters
{
    public class GroupSorter : ISorter
    {
        public int SortingOrder => 1;

        public ICollection<IDisplayableComponent> Sort(ICollection<IDisplayableComponent> displayableComponents)
        {
            try
            {
                // Groups come out in the order their key first appears, and the descending bool
                // sort is stable, so [A.x, B, A] in groups A, B, A becomes [A, A.x, B]. A null
                // Name throws, and the method returns an empty list.
                return displayableComponents
                    .GroupBy(i => i.ComponentDetails.GroupName)
                    .SelectMany(group => group.OrderByDescending(x => x.ComponentDetails.Name.Equals(x.ComponentDetails.GroupName, StringComparison.Ordinal)).ToList()).ToList();
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while sorting components by group.");
            }

            return new List<IDisplayableComponent>();
        }
    }
}
