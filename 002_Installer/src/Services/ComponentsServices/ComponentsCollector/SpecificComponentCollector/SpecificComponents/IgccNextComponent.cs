/*
 * Describes an add-on installed from an MSI package: its labels come from the Lang resources, it
 * has display sequence 3, and it starts selected. The package version is read from the MSI file,
 * and the installed version is found through the same installer path; each is cached once
 * non-null. One asynchronous possibility check, run synchronously, decides both whether the add-on
 * can be installed and whether it is shown. The install is delegated to a silent MSI installer.
 */
using Installer.Core.Resources.Languages;
using Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector.AppFileVersionCollector;
using Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector.InstalledAppVersionCollector;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;
using Installer.Services.ComponentsServices.ComponentsHelpers.GeneralInstallers;
using Installer.Services.ComponentsServices.ComponentsHelpers.IgccNextComponentHelpers;
using Installer.Services.ComponentsServices.ComponentsHelpers.IgccNextComponentHelpers.IgccNextInstallPossibilityChecker;
using System;

namespace Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents
{
    public sealed class IgccNextComponent : IIgccNextComponent
    {
        /// <summary>
        /// Starts selected, so the component is included unless something clears the flag.
        /// </summary>
        public bool IsSelected { get; set; } = true;
        private readonly IIgccNextPathFinder _igccNextPathFinder;
        private readonly IIgccNextInstallPossibilityChecker _igccNextInstallPossibilityChecker;
        private readonly IMsiAppFileVersionCollector _msiAppFileVersionCollector;
        private readonly IInstalledMsiAppVersionCollector _installedMsiAppVersionCollector;
        private readonly IMsiPackageSilentInstaller _msiPackageSilentInstaller;

        public IgccNextComponent(IIgccNextPathFinder igccNextPathFinder,
            IIgccNextInstallPossibilityChecker igccNextInstallPossibilityChecker,
            IMsiAppFileVersionCollector msiAppFileVersionCollector,
            IInstalledMsiAppVersionCollector installedMsiAppVersionCollector,
            IMsiPackageSilentInstaller msiPackageSilentInstaller)
        {
            _igccNextPathFinder = igccNextPathFinder;
            _igccNextInstallPossibilityChecker = igccNextInstallPossibilityChecker;
            _msiAppFileVersionCollector = msiAppFileVersionCollector;
            _installedMsiAppVersionCollector = installedMsiAppVersionCollector;
            _msiPackageSilentInstaller = msiPackageSilentInstaller;
        }

        /// <summary>
        /// Re-queried on every read, and an empty string stands in for a missing path in every
        /// member below.
        /// </summary>
        public string InstallerPath => _igccNextPathFinder.GetIgccNextComponentPath() ?? string.Empty;

        public string GroupName => Lang.InventedName_GraphicsCommandCenterNextLabel;

        /// <summary>
        /// Name and GroupName use the same resource, so the component's own label matches its group
        /// label.
        /// </summary>
        public string Name => Lang.InventedName_GraphicsCommandCenterNextLabel;

        private Version? _version;
        /// <summary>
        /// Only non-null versions are cached. A null result is retried on the next read.
        /// </summary>
        public Version? Version => _version ??= _msiAppFileVersionCollector.GetVersion(InstallerPath);

        private Version? _existingVersion;
        /// <summary>
        /// The installed product is located from the package path, so a missing path gives the
        /// collector an empty string.
        /// </summary>
        public Version? ExistingVersion => _existingVersion ??= _installedMsiAppVersionCollector.GetVersionUsingInstallerPath(InstallerPath);

        public string Link => Lang.Link_IntelGraphicsCommandCenter;

        public bool IsCheckboxBlocked => false;

        public int? Sequence => 3;

        public bool IsSubComponent { get; set; }

        /// <summary>
        /// Its result decides whether the component can be installed.
        /// </summary>
        public bool IsInstallationPossible()
        {
            // GetAwaiter().GetResult() blocks the calling thread until the check finishes and
            // rethrows its exception directly rather than wrapped in an AggregateException.
            return _igccNextInstallPossibilityChecker.IsIgccNextInstallationPossibleAsync(InstallerPath).GetAwaiter().GetResult();
        }

        public bool ExecuteInstallation()
        {
            // Returns the silent installer's result directly.
            return _msiPackageSilentInstaller.Install(InstallerPath);
        }

        public bool CanDisplayOnUi()
        {
            // Runs the same check as IsInstallationPossible again instead of reusing its result.
            // The component is therefore shown exactly when that check passes at the moment of
            // asking.
            return _igccNextInstallPossibilityChecker.IsIgccNextInstallationPossibleAsync(InstallerPath).GetAwaiter().GetResult();
        }
    }
}
