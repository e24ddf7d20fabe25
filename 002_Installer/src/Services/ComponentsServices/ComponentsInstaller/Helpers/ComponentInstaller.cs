/*
 * Installs a single component by running its silent installation on a background task. It records
 * start, success or failure both in the program log and in the localized installation details log.
 * The result is true on success or when the component has no silent step, and false on failure, a
 * null component or any exception.
 */
using Installer.Core.Resources.Languages;
using Installer.Core.Services.LoggingServices;
using Installer.Core.Utilities.Logging;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;
using System;
using System.Threading.Tasks;

namespace Installer.Services.ComponentsServices.ComponentsInstaller.Helpers
{
    public class ComponentInstaller : IComponentInstaller
    {
        private readonly IInstallationDetailsLogger _installationDetailsLogger;

        public ComponentInstaller(IInstallationDetailsLogger installationDetailsLogger)
        {
            _installationDetailsLogger = installationDetailsLogger;
        }

        public async Task<bool> InstallAsync(IComponent component)
        {
            try
            {
                if (component == null)
                {
                    // Throwing inside the try sends a null component to the catch below, which
                    // logs it and returns false.
                    throw new ArgumentNullException("component");
                }

                if (!(component is ISilentInstallable silentInstallable))
                {
                    // A component that is not ISilentInstallable has no silent step to run, so it
                    // counts as done and nothing is logged.
                    return true;
                }

                LogInstallStart(component);
                // Task.Run moves ExecuteInstallation off the calling thread. If it throws, the
                // catch below handles it, so only the exception is logged and no failure line
                // reaches the details log.
                bool success = await Task.Run(silentInstallable.ExecuteInstallation).ConfigureAwait(false);

                if (success)
                {
                    LogSuccess(component);
                }
                else
                {
                    LogFailure(component);
                }

                return success;
            }
            catch (Exception ex)
            {
                Logger.Exception(ex, "Something went wrong while installing component.");
            }

            return false;
        }

        private void LogInstallStart(IComponent component)
        {
            Logger.Message("Installing the component: \"" + component.Name + "\".");
            _installationDetailsLogger.Log(Lang.ExtrasComponents_InstallingComponentMessage, component.Name);
        }

        private void LogSuccess(IComponent component)
        {
            Logger.Message("Installation of the component \"" + component.Name + "\" successfully completed.");
            _installationDetailsLogger.Log(Lang.ExtrasComponents_InstallationSuccessMessage, component.Name);
        }

        private void LogFailure(IComponent component)
        {
            Logger.Error("Installation of the component \"" + component.Name + "\" failed.");
            _installationDetailsLogger.Log(Lang.ExtrasComponents_InstallationFailedMessage, component.Name);
        }
    }
}
