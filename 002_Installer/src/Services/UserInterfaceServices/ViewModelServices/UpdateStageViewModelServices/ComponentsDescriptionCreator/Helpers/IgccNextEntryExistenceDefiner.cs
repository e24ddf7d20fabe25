/*
 * Answers whether an IGCC Next component can be offered. It awaits the collector's available
 * extras and returns true only when at least one of them is an IIgccNextComponent whose
 * IsInstallationPossible is true, and the parsed command line has NoExtras set to false. Every
 * other outcome returns false, including an exception from the collector or the parser, which is
 * logged first.
 */
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Utilities.Logging;
using Installer.Services.ComponentsServices.ComponentsCollector;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.ComponentsDescriptionCreator.Helpers
{
    public class IgccNextEntryExistenceDefiner : IIgccNextEntryExistenceDefiner
    {
        private readonly IComponentsCollector _componentsCollector;
        private readonly IArgsParserService _argsParserService;

        public IgccNextEntryExistenceDefiner(
            IComponentsCollector componentsCollector,
            IArgsParserService argsParserService)
        {
            _componentsCollector = componentsCollector;
            _argsParserService = argsParserService;
        }

        public async Task<bool> ExistAsync()
        {
            try
            {
                var availableComponents = await _componentsCollector.AvailableExtras;

                // Any stops at the first match, so IsInstallationPossible runs only on IGCC Next
                // components up to that point, and the NoExtras switch is read only when such a
                // component exists.
                if (availableComponents.Any(c => c is IIgccNextComponent igccNextComponent && igccNextComponent.IsInstallationPossible())
                    && _argsParserService.ParsedSwitches.NoExtras == false)
                {
                    return true;
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while determining if IGCC Next entry should be visible in the description.");
            }

            return false;
        }
    }
}
