/*
 * Installs the extras components. It asks the collector which of the given components to install,
 * announces the InstallingExtras status to observers if there are any, then installs them one
 * after another. A failure in one component is logged, and the loop moves on to the next.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.InstallationStatusInformer;
using Installer.Core.Utilities.Logging;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;
using Installer.Services.ComponentsServices.ComponentsInstaller.Helpers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Installer.Services.ComponentsServices.ComponentsInstaller
{
    public class ComponentsInstaller : IComponentsInstaller
    {
        private readonly IInstallComponentsCollector _installComponentsCollector;
        private readonly IComponentInstaller _componentInstaller;
        private readonly IInstallationStatusInformer _installationStatusInformer;

        public ComponentsInstaller(IInstallComponentsCollector installComponentsCollector, IComponentInstaller componentInstaller,
            IInstallationStatusInformer installationStatusInformer)
        {
            _installComponentsCollector = installComponentsCollector;
            _componentInstaller = componentInstaller;
            _installationStatusInformer = installationStatusInformer;
        }

        public async Task InstallAsync(ICollection<IComponent> components)
        {
            var componentsToInstall = _installComponentsCollector.Collect(components);

            // The status is raised before the first install starts and only for a non-empty list,
            // so observers never see InstallingExtras when nothing will be installed.
            ChangeInstallationStatus(componentsToInstall);

            foreach (var component in componentsToInstall)
            {
                try
                {
                    // Each install is awaited before the next one starts, so components run
                    // strictly in the order the collector returned them.
                    await _componentInstaller.InstallAsync(component).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    // component may be null here, so the log message falls back to the text NULL
                    // for its name.
                    Logger.Exception(ex, "Something went wrong while installing addition. Name = \"" + (component?.Name ?? "NULL") + "\".");
                }
            }
        }

        private void ChangeInstallationStatus(ICollection<IComponent> componentsToInstall)
        {
            if (componentsToInstall.Count > 0)
            {
                _installationStatusInformer.NotifyObservers(InstallationStatus.InstallingExtras);
            }
        }
    }
}
