/*
 * Handles activation of an entry in the custom installation component list. An entry with a link
 * opens that link in the browser. An entry without one flips its own selection and hands the list
 * to the checkbox selector, which spreads that change across the entry's group. Constructor
 * arguments are checked for null and throw to the caller. Every failure inside OpenComponentLink,
 * including a null argument, is logged and swallowed.
 */
using Installer.Core.Utilities.Logging;
using Installer.Models.ServiceModels;
using Installer.Services.UserInterfaceServices.Helpers;
using System;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.CustomInstallationSubView
{
    public class ComponentLinkOpener : IComponentLinkOpener
    {
        private readonly IComponentListCheckboxSelector _componentListCheckboxSelector;
        private readonly IBrowserLinkOpener _browserLinkOpener;

        public ComponentLinkOpener(
            IComponentListCheckboxSelector componentListCheckboxSelector,
            IBrowserLinkOpener browserLinkOpener)
        {
            _componentListCheckboxSelector = componentListCheckboxSelector ??
                                             throw new ArgumentNullException(nameof(componentListCheckboxSelector));

            _browserLinkOpener = browserLinkOpener ??
                                 throw new ArgumentNullException(nameof(browserLinkOpener));
        }

        /// <summary>
        /// Opens component URL in the browser or selects component list checkbox if there is no URL associated with the component.
        /// </summary>
        public void OpenComponentLink(ComponentListInfo componentListInfo)
        {
            try
            {
                if (componentListInfo == null)
                {
                    // Thrown inside the try, so it only reaches the log; callers never receive
                    // this exception.
                    throw new ArgumentNullException(nameof(componentListInfo));
                }

                var selectedComponent = componentListInfo.SelectedComponent;

                if (selectedComponent == null)
                {
                    // With no selected entry there is nothing to open or toggle, so the call does
                    // nothing.
                    return;
                }

                var url = selectedComponent.Link;

                if (!string.IsNullOrEmpty(url))
                {
                    _browserLinkOpener.OpenLinkInBrowser(url);
                }
                else
                {
                    // The flag is flipped first because SwitchCheckBoxState reads the new value:
                    // true selects through this entry, false clears it.
                    selectedComponent.IsSelected = !selectedComponent.IsSelected;
                    _componentListCheckboxSelector.SwitchCheckBoxState(componentListInfo);
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while opening component link.");
            }
        }
    }
}
