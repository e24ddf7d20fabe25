/*
 * Decides whether the custom-installation button is shown. The button is visible when at least one
 * displayable component's details implement ISilentInstallable and the parsed command-line
 * switches do not set NoExtras. Any exception during the check is logged, and the result falls
 * back to false.
 */
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Utilities.Logging;
using Installer.Models.StageHelpers;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;

using System.Collections.Generic;
using System.Linq;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices
{
    public class CustomButtonVisibilityDefiner : ICustomButtonVisibilityDefiner
    {
        private readonly IArgsParserService _argsParserService;

        public CustomButtonVisibilityDefiner(IArgsParserService argsParserService)
        {
            _argsParserService = argsParserService;
        }

        public bool IsVisible(IEnumerable<IDisplayableComponent> displayableComponents)
        {
            try
            {
                // Each silent-installable component returns the same NoExtras-based answer, so the
                // result is true only if one exists and NoExtras is off. An empty sequence gives
                // false.
                return displayableComponents.Any((IDisplayableComponent component) => 
                {
                    ISilentInstallable? silentInstallable = component.ComponentDetails as ISilentInstallable;

                    if (silentInstallable != null)
                        return !_argsParserService.ParsedSwitches.NoExtras;

                    return false;
                });
            }
            catch (System.Exception e)
            {
                Logger.Exception(e, "Something went wrong while defining visibility of the custom button.");
            }

            return false;
        }
    }
}
