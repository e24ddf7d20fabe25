/*
 * Turns the collector's available extras into wrapped entries for the custom installation list,
 * keeping their original order. A component that implements IDisplayable is included only when
 * CanDisplayOnUi returns true; any other component is always included. Each kept component is
 * wrapped in a new DisplayableComponent. If awaiting the extras or a visibility check throws, the
 * error is logged and an empty list is returned, so no partial list is returned.
 */
using Installer.Core.Utilities.Logging;
using Installer.Models.StageHelpers;
using Installer.Services.ComponentsServices.ComponentsCollector;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.CustomInstallationSubView.DisplayableComponentsListCreator.DisplayableComponentsCollector
{
    public class DisplayableComponentsCollector : IDisplayableComponentsCollector
    {
        private readonly IComponentsCollector _componentsCollector;

        public DisplayableComponentsCollector(IComponentsCollector componentsCollector)
        {
            _componentsCollector = componentsCollector;
        }

        public async Task<ICollection<IDisplayableComponent>> CollectAsync()
        {
            try
            {
                var availableExtras = await _componentsCollector.AvailableExtras;

                var displayableComponents = new List<IDisplayableComponent>();

                foreach (var component in availableExtras)
                {
                    // Components without IDisplayable have no way to hide themselves, so they fall
                    // through to the else branch and are always shown.
                    if (component is IDisplayable displayable)
                    {
                        if (displayable.CanDisplayOnUi())
                        {
                            displayableComponents.Add(new DisplayableComponent(component));
                        }
                    }
                    else
                    {
                        displayableComponents.Add(new DisplayableComponent(component));
                    }
                }

                return displayableComponents;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while collecting displayable components.");
            }

            return new List<IDisplayableComponent>();
        }
    }
}
