/*
 * Represents an optional, user-selectable component installed from an MSI package whose path comes
 * from IIdcaPathFinder. Every query (versions, install possibility, visibility and the install
 * itself) is driven by that path. Each helper is injected, and the component only forwards the
 * path to it. The class itself imposes no order of calls.
 */
using Installer.Core.Resources.Languages;
using Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector.AppFileVersionCollector;
using Installer.Core.Services.Collectors.AppsCollector.InstalledAppInfoCollector.AppVersionCollector.InstalledAppVersionCollector;
using Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents.GeneralInterfaces;
using Installer.Services.ComponentsServices.ComponentsHelpers.GeneralInstallers;
using Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers;
using Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers.IdcaInstallPossibilityChecker;
using Installer.Services.ComponentsServices.ComponentsHelpers.IdcaComponentHelpers.IdcaVisibilityChecker;
using System;

namespace Installer.Services.ComponentsServices.ComponentsCollector.SpecificComponentCollector.SpecificComponents
{
    /// <summary>
    /// InstallerPath, which every member below reads, falls back to an empty string when the path
    /// finder is null or returns null. The helpers therefore receive an empty string rather than
    /// null, so the null check in IdcaInstallPossibilityChecker.IsPossible never fires for this
    /// caller.
    /// </summary>
    public sealed class IdcaComponent : IIdcaComponent
    {
        private readonly IIdcaInstallPossibilityChecker _idcaInstallPossibilityChecker;
        private readonly IIdcaPathFinder _idcaPathFinder;
        private readonly IMsiAppFileVersionCollector _msiAppFileVersionCollector;
        private readonly IInstalledMsiAppVersionCollector _installedMsiAppVersionCollector;
        private readonly IMsiPackageSilentInstaller _msiPackageSilentInstaller;
        private readonly IIdcaVisibilityChecker _idcaComponentListVisibilityChecker;
        /// <summary>
        /// These fields cache Version and ExistingVersion. A null result is not kept, so a missing
        /// version is queried again on every read. A non-null value is kept even if the path finder
        /// later returns a different path.
        /// </summary>
        private Version _version;
        private Version _existingVersion;

        public IdcaComponent(IIdcaInstallPossibilityChecker idcaInstallPossibilityChecker,
                             IIdcaPathFinder idcaPathFinder,
                             IMsiAppFileVersionCollector msiAppFileVersionCollector,
                             IInstalledMsiAppVersionCollector installedMsiAppVersionCollector,
                             IMsiPackageSilentInstaller msiPackageSilentInstaller,
                             IIdcaVisibilityChecker idcaComponentListVisibilityChecker)
        {
            _idcaInstallPossibilityChecker = idcaInstallPossibilityChecker;
            _idcaPathFinder = idcaPathFinder;
            _msiAppFileVersionCollector = msiAppFileVersionCollector;
            _installedMsiAppVersionCollector = installedMsiAppVersionCollector;
            _msiPackageSilentInstaller = msiPackageSilentInstaller;
            _idcaComponentListVisibilityChecker = idcaComponentListVisibilityChecker;
        }

        /// <inheritdoc />
        public string InstallerPath => _idcaPathFinder?.GetIdcaComponentPath() ?? string.Empty;

        /// <inheritdoc />
        public string GroupName => Lang.InventedName_IntelComputingImprovementProgram;

        /// <inheritdoc />
        public string Name => Lang.InventedName_IntelComputingImprovementProgram;

        /// <inheritdoc />
        public Version Version => _version ?? (_version = _msiAppFileVersionCollector.GetVersion(InstallerPath));

        /// <inheritdoc />
        public Version ExistingVersion => _existingVersion ?? (_existingVersion = _installedMsiAppVersionCollector.GetVersionUsingInstallerPath(InstallerPath));

        /// <inheritdoc />
        public string Link => Lang.Link_IntelComputingImprovementProgram;

        /// <inheritdoc />
        public bool IsCheckboxBlocked => false;

        /// <inheritdoc />
        public int? Sequence => 4;

        /// <inheritdoc />
        public bool IsSubComponent { get; set; }

        /// <inheritdoc />
        public bool IsSelected { get; set; }

        /// <inheritdoc />
        public bool IsInstallationPossible()
        {
            // Delegates to the checker, which short-circuits through the version, consent and
            // command-line rules in that order.
            return _idcaInstallPossibilityChecker.IsPossible(InstallerPath);
        }

        /// <inheritdoc />
        public bool ExecuteInstallation()
        {
            // Runs msiexec silently with Constants.IdcaInstallParam appended after the standard
            // switches. The result is false when the process cannot start or when the exit check
            // fails.
            return _msiPackageSilentInstaller.InstallWithParams(InstallerPath, Constants.IdcaInstallParam);
        }

        /// <inheritdoc />
        public bool CanDisplayOnUi()
        {
            // Visibility is decided from the same path by IIdcaVisibilityChecker and does not
            // depend on IsSelected.
            return _idcaComponentListVisibilityChecker.IsIdcaComponentVisible(InstallerPath);
        }
    }
}
