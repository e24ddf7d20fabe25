/*
 * Produces the bulleted line naming IDCA in the update stage's component list, or an empty string.
 * The line appears only when some available extra is an IIdcaComponent that reports installation
 * as possible and the NoExtras switch is not set. An exception from any of these checks is logged
 * and yields the empty string, so callers never see it.
 */
using Installer.Core.Resources.Languages;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Utilities.Logging;
using Installer.Services.ComponentsServices.ComponentsCollector;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace Installer.Services.UserInterfaceServices.ViewModelServices.UpdateStageViewModelServices.ComponentsDescriptionCreator.Creators
{
    public class IdcaEntryCreator : IComponentEntryCreator
    {
        private readonly IComponentsCollector _componentsCollector;
        private readonly IArgsParserService _argsParserService;

        public IdcaEntryCreator(IComponentsCollector componentsCollector, IArgsParserService argsParserService)
        {
            _componentsCollector = componentsCollector;
            _argsParserService = argsParserService;
        }

        public async Task<string> GetComponentEntryAsync()
        {
            string finalEntry = string.Empty;

            try
            {
                // The extras are awaited and checked first. The switch is read only when a
                // matching component exists, because && short-circuits. Any matching component
                // suffices, not just the first.
                if ((await _componentsCollector.AvailableExtras).Any(component => component is IIdcaComponent c && c.IsInstallationPossible())
                    && _argsParserService.ParsedSwitches.NoExtras == false
                )
                {
                    finalEntry = $"- {Lang.InventedName_IntelComputingImprovementProgram}";
                }
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while getting component entry of IDCA.");
            }

            return finalEntry;
        }
    }
}
