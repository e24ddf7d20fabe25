using System.Collections.Generic;

namespace Installer.Core
{
    public static class Constants
    {
        public const string VersionSectionName = "Version";
        public const string ManufacturerSectionName = "Manufacturer";
        public const string DestinationDirsSectionName = "DestinationDirs";

        /// <summary>
        /// Section whose directive keys ("DCH" or "DC") mark the design of the INF file.
        /// </summary>
        public const string PackageInfoSectionName = "PackageInfo";

        /// <summary>
        /// Matched against the end of the INF file path, ignoring case.
        /// </summary>
        public static IEnumerable<string> GraphicsDriverInfFileNames { get; } = new[] { "igdlh64.inf", "iigd_dch.inf" };

        public static IEnumerable<string> AudioDriverInfFileNames { get; } = new[] { "IntcDAud.inf" };

        /// <summary>
        /// Compared with the Provider of the INF Version section, ignoring case.
        /// </summary>
        public static IEnumerable<string> IntelManufacturerPossibleNames { get; } = new[] { "Intel", "Intel Corporation" };

        public const string ExeExtension = ".exe";
        public const string MsiExtension = ".msi";
        public const string ZipExtension = ".zip";

        public const string InstallerExtrasResourcesSourceSubDirectory = "Extras";
        public const string InstallerExtrasResourcesTargetTempSubDirectory = "Extras";

        public const string DriverStorePathWithoutSystemDirectory = @"Windows\System32\DriverStore\FileRepository";

        /// <summary>
        /// HKLM key whose subkeys are packed upgrade codes and whose values are packed product codes.
        /// </summary>
        public const string UpgradeCodesRegKey = @"SOFTWARE\Classes\Installer\UpgradeCodes";

        /// <summary>
        /// HKLM key with one subkey per installed application (named by product code for packages).
        /// </summary>
        public const string UninstallRegKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall";

        /// <summary>
        /// Graphics driver folder inside the installer directory, the unpacked archives and the MUP package.
        /// </summary>
        public const string DriverFolderSubPath = "Graphics";

        public const string MupPackageDriverSubDirectory = "Drivers";
    }
}
