/*
 * Keeps the selection flags of a component group consistent in the custom installation list. Both
 * public methods ignore a null list or a null selected entry, then route to one of two helpers.
 * They differ only in whether they read the selected entry's flag before or after the caller
 * toggles it. Entries whose name differs from their group name count as subentries, and the main
 * entry comes from GetMainComponentOfGroup.
 */
using Installer.Models.ServiceModels;
using Installer.Models.StageHelpers;
using System;
using System.Linq;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.CustomInstallationSubView
{
    public class ComponentListCheckboxSelector : IComponentListCheckboxSelector
    {
        /// <summary>
        /// Use this when the flag has not been toggled yet: a selected entry is cleared under the
        /// group rules, and an unselected one is selected.
        /// </summary>
        public void SwitchCheckBoxStateFromTextBlock(ComponentListInfo componentListInfo)
        {
            if (componentListInfo?.SelectedComponent == null)
            {
                return;
            }

            if (componentListInfo.SelectedComponent.IsSelected)
            {
                DeSelectComponentsOfGroup(componentListInfo);
            }
            else
            {
                SelectComponentsOfGroup(componentListInfo);
            }
        }

        /// <summary>
        /// Use this after the caller has already flipped IsSelected, as ComponentLinkOpener does,
        /// so the new value decides whether to select or clear.
        /// </summary>
        public void SwitchCheckBoxState(ComponentListInfo componentListInfo)
        {
            if (componentListInfo?.SelectedComponent == null)
            {
                return;
            }

            if (componentListInfo.SelectedComponent.IsSelected)
            {
                SelectComponentsOfGroup(componentListInfo);
            }
            else
            {
                DeSelectComponentsOfGroup(componentListInfo);
            }
        }

        private static void SelectComponentsOfGroup(ComponentListInfo componentListInfo)
        {
            if (componentListInfo.SelectedComponent == null)
            { 
                return;
            }

            var currentGroupName = componentListInfo.SelectedComponent.GroupName;
            var mainComponent = componentListInfo.GetMainComponentOfGroup();

            var subComponents = componentListInfo
                .AvailableComponents
                .Where(com =>
                    com.GroupName.Equals(currentGroupName, StringComparison.Ordinal) &&
                    com.GroupName != com.Name)
                .ToList();

            // Selecting a subentry changes no other entry; only selecting the main entry cascades
            // to the subentries.
            if (mainComponent == componentListInfo.SelectedComponent)
            {
                subComponents.ForEach(com =>
                {
                    com.IsSelected = true;
                });
            }

            componentListInfo.SelectedComponent.IsSelected = true;
        }

        private static void DeSelectComponentsOfGroup(ComponentListInfo componentListInfo)
        {
            if (componentListInfo.SelectedComponent != null)
            {
                var mainComponent = componentListInfo.GetMainComponentOfGroup();

                // Clearing a subentry also clears the main entry, while clearing the main entry
                // leaves the subentries' flags as they are.
                if (mainComponent != componentListInfo.SelectedComponent)
                {
                    if (mainComponent != null)
                    {
                        mainComponent.IsSelected = false;
                    }
                }

                componentListInfo.SelectedComponent.IsSelected = false;
            }
        }
    }
}
