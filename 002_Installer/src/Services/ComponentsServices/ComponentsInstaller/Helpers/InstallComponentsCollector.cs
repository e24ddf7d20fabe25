/*
 * Chooses which of the given components will actually be installed. The NoExtras command-line
 * switch skips them all. Otherwise a component is kept when it is silently installable, selected
 * and reports that installation is possible, and the number found is written to the installation
 * details log. Any exception gives an empty list.
 */
using Installer.Core.Resources.Languages;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Services.LoggingServices;
using Installer.Core.Utilities.Logging;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Installer.Services.ComponentsServices.ComponentsInstaller.Helpers
{
    public class InstallComponentsCollector : IInstallComponentsCollector
    {
        private readonly IInstallationDetailsLogger _installationDetailsLogger;
        private readonly IArgsParserService _argsParserService;

        public InstallComponentsCollector(IInstallationDetailsLogger installationDetailsLogger, IArgsParserService argsParserService)
        {
            _installationDetailsLogger = installationDetailsLogger;
            _argsParserService = argsParserService;
        }

        public ICollection<IComponent> Collect(ICollection<IComponent> components)
        {
            try
            {
                if (_argsParserService.ParsedSwitches.NoExtras)
                {
                    Logger.Message("Skipping the installation of additional components.");
                    _installationDetailsLogger.Log(Lang.ExtrasComponents_SkippingExtrasInstallation);
                    return new List<IComponent>();
                }

                // Because of the && order, IsInstallationPossible is called only on selected
                // ISilentInstallable components. ToList evaluates it once per component here
                // rather than on each later enumeration.
                var result = components.Where(component => component is ISilentInstallable && component.IsSelected
                                                    && ((ISilentInstallable)component).IsInstallationPossible()).ToList();

                LogComponentsCount(result);

                return result;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while collecting components to install.");
            }

            // Reached after an exception, including a null components collection, which makes
            // Where throw; the caller then installs nothing.
            return new List<IComponent>();
        }

        private void LogComponentsCount(ICollection<IComponent> components)
        {
            if (components.Any())
            {
                // A positive count goes only to the details log, while the empty case below is
                // written to the program log as well.
                _installationDetailsLogger.Log(Lang.ExtrasComponents_FoundExtrasComponentsMessage, components.Count);
            }
            else
            {
                Logger.Message(Lang.ExtrasComponents_NoExtrasComponentsFoundMessage);
                _installationDetailsLogger.Log(Lang.ExtrasComponents_NoExtrasComponentsFoundMessage);
            }
        }
    }
}
