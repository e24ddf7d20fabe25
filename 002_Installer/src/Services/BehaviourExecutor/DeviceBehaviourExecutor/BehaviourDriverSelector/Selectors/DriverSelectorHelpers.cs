/*
 * Resolves the parsed command-line switches from the Autofac container and reports whether old
 * drivers may be uninstalled; the answer is false exactly when the NoUninstall switch is set.
 */
using Autofac;
using Installer.Core.Services.CommandLineArgsParser;

namespace Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourDriverSelector.Selectors
{
    public static class DriverSelectorHelpers
    {
        public static bool CanUninstallOldDrivers()
        {
            return !ContainerConfig.Container
                                   .Resolve<IArgsParserService>()
                                   .ParsedSwitches
                                   .NoUninstall;
        }
    }
}
