/*
 * Installs the components chosen by the silent-mode collector one after another and logs each
 * outcome; nothing is returned to the caller.
 */
using Installer.Core.Utilities.Logging;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;
using System;
using System.Threading.Tasks;

namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.SilentMode.Helpers
{
    public class SilentModeComponentsInstaller : ISilentModeComponentsInstaller
    {
        private readonly ISilentModeComponentsCollector _silentModeComponentsCollector;

        public SilentModeComponentsInstaller(ISilentModeComponentsCollector silentModeComponentsCollector)
        {
            _silentModeComponentsCollector = silentModeComponentsCollector;
        }

        public async Task InstallAsync()
        {
            try
            {
                var components = await _silentModeComponentsCollector.CollectAsync().ConfigureAwait(false);
                // A component that reports false is logged and the loop goes on. An exception from
                // the collector or from any installation ends the loop and is only logged, so the
                // later components are skipped.
                foreach (var component in components)
                {
                    var result = await InstallComponentAsync(component).ConfigureAwait(false);
                    LogComponentInstallResult(result, component);
                }
            }
            catch (Exception exception)
            {
                Logger.Exception(exception, "Something went wrong while installing components in silent mode.");
            }
        }

        private static void LogComponentInstallResult(bool result, IComponent component)
        {
            if (result)
            {
                Logger.Message($"Installation of the component \"{component.Name}\" successfully completed.");
                return;
            }

            Logger.Error($"Installation of the component \"{component.Name}\" failed.");
        }

        private static async Task<bool> InstallComponentAsync(IComponent component)
        {
            if (component is ISilentInstallable { } silentInstallableItem)
            {
                Logger.Message($"Installing the component: \"{component.Name ?? "NULL"}\".");
                // The synchronous ExecuteInstallation runs on a thread-pool task, and its boolean
                // becomes the logged result.
                return await Task.Run(silentInstallableItem.ExecuteInstallation).ConfigureAwait(false);
            }

            // A component without ISilentInstallable counts as installed without any work being
            // done.
            return true;
        }
    }
}
