/*
 * Third pipeline step. It keeps the order and marks entries as sub-components in place. An entry
 * is marked when its group has a main component, one whose Name equals its GroupName, and the
 * entry is not that main component. For example, take entries X and X.a in group X and Y.b in
 * group Y: only X.a is marked, because X is the main entry and group Y has none. The flag is only
 * ever set to true, and comparisons are ordinal and case-sensitive.
 */
using Installer.Core.Utilities.Logging;
using Installer.Models.StageHelpers;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.CustomInstallationSubView.DisplayableComponentsListCreator.DisplayableComponentsSorter.Sorters
{
    public class SubComponentSorter : ISorter
    {
        public int SortingOrder => 2;

        public ICollection<IDisplayableComponent> Sort(ICollection<IDisplayableComponent> displayableComponents)
        {
            try
            {
                if (displayableComponents == null)
                {
                    throw new ArgumentNullException(nameof(displayableComponents));
                }

                var components = displayableComponents.Select(c => c.ComponentDetails).ToList();

                // Each entry scans the whole component list for its group's main component, so the
                // work grows with the square of the entry count.
                foreach (var entry in displayableComponents)
                {
                    if (ExistsMainComponentOfGroup(components, entry.ComponentDetails) && !IsMainComponent(entry.ComponentDetails))
                    {
                        entry.IsSubComponent = true;
                    }
                }

                return displayableComponents;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while sorting components by sub-component.");
            }

            return new List<IDisplayableComponent>();
        }

        private static bool ExistsMainComponentOfGroup(IEnumerable<IComponent> components, IComponent component)
        {
            var mainComponent = components.FirstOrDefault(com => com.GroupName.Equals(component.GroupName, StringComparison.Ordinal)
                && com.GroupName.Equals(com.Name, StringComparison.Ordinal));
            
            return mainComponent != null;
        }

        private static bool IsMainComponent(IComponent component)
        {
            return component.GroupName.Equals(component.Name, StringComparison.Ordinal);
        }
    }
}
