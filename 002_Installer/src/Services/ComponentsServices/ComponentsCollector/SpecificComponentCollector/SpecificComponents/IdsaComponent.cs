/*
 * Describes an add-on installed from an executable: its labels come from the Lang resources, it
 * has display sequence 3, and it starts selected with a checkbox the user can change. Every
 * path-dependent member asks the path finder again and uses an empty string when there is no path.
 * The package and installed versions are cached once found. The install-possibility check, the
 * visibility check and the install itself, which passes Constants.IdsaInstallParam, are delegated
 * to injected helpers.
 */
using Installer.Core.Resources.Languages;
using Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector.AppFileVersionCollector;
using Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector.InstalledAppVersionCollector;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;
using Installer.Services.ComponentsServices.ComponentsHelpers.GeneralInstallers;
using Installer.Services.ComponentsServices.ComponentsHelpers.IdsaComponentHelpers;
using Installer.Services.ComponentsServices.ComponentsHelpers.IdsaComponentHelpers.IdsaInstallPossibilityChecker;
using Installer.Services.ComponentsServices.ComponentsHelpers.IdsaComponentHelpers.IdsaVisibilityChecker;
using System;

namespace Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents
{
    public sealed class IdsaComponent : IIdsaComponent
    {
        /// <summary>
        /// Starts selected, so the component is included unless something clears the flag.
        /// </summary>
        public bool IsSelected { get; set; } = true;
        private readonly IIdsaPathFinder _idsaPathFinder;
        private readonly IIdsaInstallPossibilityChecker _idsaInstallPossibilityChecker;
        private readonly IExeAppFileVersionCollector _exeAppFileVersionCollector;
        private readonly IInstalledExeAppVersionCollector _installedExeAppVersionCollector;
        private readonly IExeInstaller _exeInstaller;
        private readonly IIdsaVisibilityChecker _idsaVisibilityChecker;

        public IdsaComponent(IIdsaPathFinder idsaPathFinder,
            IIdsaInstallPossibilityChecker idsaInstallPossibilityChecker,
            IExeAppFileVersionCollector exeAppFileVersionCollector,
            IInstalledExeAppVersionCollector installedExeAppVersionCollector,
            IExeInstaller exeInstaller,
            IIdsaVisibilityChecker idsaVisibilityChecker)
        {
            _idsaPathFinder = idsaPathFinder;
            _idsaInstallPossibilityChecker = idsaInstallPossibilityChecker;
            _exeAppFileVersionCollector = exeAppFileVersionCollector;
            _installedExeAppVersionCollector = installedExeAppVersionCollector;
            _exeInstaller = exeInstaller;
            _idsaVisibilityChecker = idsaVisibilityChecker;
        }

        /// <summary>
        /// Not cached, unlike the versions, so a path that appears or disappears later is seen on
        /// the next read.
        /// </summary>
        public string InstallerPath => _idsaPathFinder.GetIdsaComponentPath() ?? string.Empty;

        /// <summary>
        /// Uses the same resource as IgccNextComponent's GroupName and Name, so both components
        /// carry one group label.
        /// </summary>
        public string GroupName => Lang.InventedName_GraphicsCommandCenterNextLabel;

        public string Name => Lang.InventedName_DriverSupportAssistantLabel;

        private Version? _version;
        /// <summary>
        /// ??= stores only non-null results. If the first read returns null, later reads query the
        /// file again until a version is found.
        /// </summary>
        public Version? Version => _version ??= _exeAppFileVersionCollector.GetVersion(InstallerPath);

        private Version? _existingVersion;
        /// <summary>
        /// Uses the same caching rule as Version. The installed version is looked up from the
        /// installer path, and a null result is retried on the next read.
        /// </summary>
        public Version? ExistingVersion => _existingVersion ??= _installedExeAppVersionCollector.GetVersion(InstallerPath);

        public string? Link => Lang.Link_IntelDriverSupportAssistant;

        public bool IsCheckboxBlocked => false;

        /// <summary>
        /// Uses the same value as IgccNextComponent.
        /// </summary>
        public int? Sequence => 3;

        public bool IsSubComponent { get; set; }

        public bool IsInstallationPossible()
        {
            // An empty InstallerPath is passed through as is, so the checker decides what a
            // missing path means.
            return _idsaInstallPossibilityChecker.IsIdsaInstallationPossible(InstallerPath);
        }

        public bool ExecuteInstallation()
        {
            // Returns the installer's success flag. This class adds no retry or state change after
            // installing.
            return _exeInstaller.InstallWithParams(InstallerPath, Constants.IdsaInstallParam);
        }

        public bool CanDisplayOnUi()
        {
            // Visibility has its own checker here, separate from the install-possibility check.
            return _idsaVisibilityChecker.IsIdsaComponentVisible(InstallerPath);
        }
    }
}
