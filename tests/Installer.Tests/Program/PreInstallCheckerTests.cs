/*
 * Drives each pre-installation checker with device bundles built in memory. Each bundle pairs a
 * display or media device with the driver it uses, if any, and the driver the installer carries.
 * Each driver is an INF whose version section holds a given version string. Check runs a checker
 * in UI mode and returns the page it shows on failure, or null when it passes. The silent paths
 * return or record exit codes instead. Switches persist in the shared parser, so a test that sets
 * them parses an empty line at its end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Models.InfFileApiModels.Sections.Version;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.SilentMode.Helpers;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.DeviceCorruptionChecker;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.DeviceSupportChecker;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.PlatformPreparationChecker;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.ErrorProtectors.UninstallationNeedChecker;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.WarningProtector;
using Installer.Services.UserInterfaceServices.PreCheckProtectors.WarningProtector.Protectors;
using Installer.Services.UserInterfaceServices.ViewModelServices.ErrorStageViewModelServices.ExceptionViewLoader.Loaders;
using Installer.Tests.Core;
using Installer.ViewModels;
using Installer.ViewModels.InstallerStages;
using Xunit;

namespace Installer.Tests.Program
{
    public class PreInstallCheckerTests
    {
        /// <summary>
        /// Devices are given as "driver in use|installer driver" versions.
        /// </summary>
        [Theory]
        [InlineData("", "31.0|30.0,20.0|20.0", nameof(UninstallStageViewModel))]
        [InlineData("", "30.0|30.0,20.0|20.0", nameof(StartOverInstallationStageViewModel))]
        [InlineData("", "30.0|30.0,|20.0", null)]
        [InlineData("", "29.0|30.0", null)]
        [InlineData("-o", "31.0|30.0,20.0|20.0", null)]
        public async Task UninstallationNeedChecker_OffersUninstallForANewerDriverAndStartOverForTheSameOnes(string switches, string devices, string expected)
        {
            // RemoveEmptyEntries turns the empty row into no arguments at all.
            Parse(switches.Split(' ', StringSplitOptions.RemoveEmptyEntries));
            // Each comma-separated device is split at the bar. An empty first half, as in "|20.0",
            // gives a device with no driver in use.
            var bundles = devices.Split(',').Select(d => d.Split('|')).Select(v => Bundle(true, v[0], v[1])).ToList();

            var page = await Check<IUninstallationNeedChecker>(bundles);

            // A driver in use newer than the installer's (31.0 over 30.0) gives the uninstall
            // page, and identical versions on every device give the start-over page. A device with
            // no driver in use, an older driver (29.0 under 30.0) or the -o switch gives no page.
            Assert.Equal(expected, page?.GetType().Name);
            if (page is UninstallStageViewModel uninstall)
            {
                // Only the first device, whose driver in use is newer, is preselected for
                // uninstall.
                Assert.Same(bundles[0], Assert.Single(uninstall.AvailableDevicesToUninstall, d => d.IsSelected).DeviceData);
                var rechecks = 0;
                uninstall.UninstallDriverCmd.CanExecuteChanged += (sender, e) => rechecks++;
                // Toggling that device deselects the only selected one. This raises
                // CanExecuteChanged once and leaves the uninstall command unable to run.
                uninstall.SwitchSpecificDeviceToUninstallCheckboxCmd.Execute(uninstall.AvailableDevicesToUninstall[0]);
                Assert.Equal((1, false), (rechecks, uninstall.UninstallDriverCmd.CanExecute(null)));
            }
            else if (page is StartOverInstallationStageViewModel startOver)
            {
                Assert.Equal(Lang.TheSameDriverInstallationView_Description, startOver.StartOverDescription);
            }
            // Parsing nothing afterwards resets the switches, so -o does not carry into later
            // tests.
            Parse();
        }

        /// <summary>
        /// Only Windows 10 and later pass with a display device, so on this host the last case
        /// depends on its system version.
        /// </summary>
        [Theory]
        [InlineData(new bool[0], HandledExceptionType.NoDriverToInstallFound)]
        [InlineData(new[] { false }, HandledExceptionType.WrongPlatform)]
        [InlineData(new[] { false, true }, null)]
        public async Task DeviceSupportChecker_NeedsASupportedDisplayDeviceAndWindows10(bool[] displayDevices, HandledExceptionType? expected)
        {
            // On a host older than Windows 10, a list with a display device fails on the operating
            // system instead, so the expected type is swapped.
            if (displayDevices.Any(d => d) && Environment.OSVersion.Version.Major < 10)
            {
                expected = HandledExceptionType.WrongOperatingSystem;
            }

            // Each device gets no driver in use and an installer driver of 30.0.
            var page = await Check<IDeviceSupportChecker>(displayDevices.Select(d => Bundle(d, null, "30.0")).ToList());

            // A passing check leaves no page, and the cast also gives null for any page that is
            // not an error page.
            Assert.Equal(expected, (page as ErrorStageViewModel)?.HandledExceptionType);
        }

        [Theory]
        [InlineData(InfFileDesignType.Dc, nameof(Legacy4IdToDchDriverUpdateProtector))]
        [InlineData(InfFileDesignType.Dch, null)]
        public async Task WarningProtector_AsksBeforeAnIntelLegacyDriverInUseIsReplacedWithADchOne(InfFileDesignType designInUse, string expected)
        {
            // The installer's driver (31.0) is newer than the one in use (30.0), so only the
            // design types set below decide the outcome.
            var bundle = Bundle(true, "30.0", "31.0");
            // The casts hold because a display bundle is built from DisplayInfFile objects.
            var infInUse = (DisplayInfFile)bundle.InfUsedByDevice;
            (infInUse.DesignType, infInUse.IsIntelManufacturer) = (designInUse, true);
            ((DisplayInfFile)bundle.MatchingInstallerInf).DesignType = InfFileDesignType.Dch;

            var broken = await ContainerConfig.Container.Resolve<IWarningPreInstallationProtector>().GetBrokenProtectorsAsync(new List<DeviceDataBundle> { bundle });

            // Replacing a Dc driver from an Intel manufacturer with a Dch one breaks the legacy
            // protector. A Dch driver in use breaks none.
            Assert.Equal(expected, broken.SingleOrDefault()?.GetType().Name);
        }

        [Fact]
        public async Task PlatformPreparationChecker_StopsWhenTheDriverPackagesDoNotFitOnTheDisk()
        {
            using var folder = new InstallerFolder();
            var small = Package(folder.Path, "small", 1024);
            // 1L << 43 bytes is 8 TiB. The small package is expected to pass and this one to fail.
            var huge = Package(folder.Path, "huge", 1L << 43);

            Assert.Null(await Check<IPlatformPreparationChecker>(new List<DeviceDataBundle> { Bundle(true, null, "30.0", folder: small) }));
            var page = await Check<IPlatformPreparationChecker>(new List<DeviceDataBundle> { Bundle(true, null, "30.0", folder: huge) });

            Assert.Equal(HandledExceptionType.InsufficientDiskSpace, Assert.IsType<ErrorStageViewModel>(page).HandledExceptionType);
            // The disk check leaves the shortfall in a static value, which must be at least 1 and
            // at most 1L << 43 bytes / 1 MiB = 1L << 23 MB.
            Assert.InRange(InsufficientDiskSpace.MissingSpaceInMb.Value, 1, 1L << 23);

            // The object resolved as the UI checker also implements the silent interface, and
            // after a silent run it records the failure as an exit code.
            var silentChecker = (IPreInstallSilentModeChecker)ContainerConfig.Container.Resolve<IPlatformPreparationChecker>();
            await silentChecker.StartCheckingInSilentAsync(new List<DeviceDataBundle> { Bundle(true, null, "30.0", folder: huge) });
            Assert.Equal(WinExitCodes.INSUFFICIENT_DISK_SPACE, silentChecker.ExitCodeOnFailure);
        }

        /// <summary>
        /// The device support check runs first, so a list without a display device fails it even
        /// when its package does not fit on the disk. Before Windows 10 every list fails it.
        /// </summary>
        [Theory]
        [InlineData(false, 1L << 43, WinExitCodes.PLATFORM_UNSUPPORTED)]
        [InlineData(true, 1024, null)]
        public async Task SilentModePossibilityChecker_RunsTheDeviceSupportThenThePlatformChecks(bool display, long packageSize, WinExitCodes? expected)
        {
            using var folder = new InstallerFolder();
            // One device whose installer INF lies in a folder holding a package of the given size.
            var devices = new List<DeviceDataBundle> { Bundle(display, null, "30.0", folder: Package(folder.Path, "gfx", packageSize)) };

            var exitCode = await ContainerConfig.Container.Resolve<ISilentModePossibilityChecker>().CheckPossibilityOfInstallationAsync(devices);

            // The null row means both checks pass and no exit code is returned.
            Assert.Equal(Environment.OSVersion.Version.Major < 10 ? WinExitCodes.PLATFORM_UNSUPPORTED : expected, exitCode);
        }

        [Theory]
        [InlineData(19, true, true)]
        [InlineData(39, true, true)]
        [InlineData(39, false, false)]
        [InlineData(28, true, false)]
        [InlineData(null, true, false)]
        public async Task DeviceCorruptionChecker_OffersTheRepairForADamagedDriverInUse(int? problemCode, bool driverInUse, bool offersRepair)
        {
            // Problem codes 19 and 39 with a driver in use offer repair. Code 39 with no driver in
            // use, code 28 and no code do not.
            var page = await Check<IDeviceCorruptionChecker>(new List<DeviceDataBundle> { Bundle(true, driverInUse ? "30.0" : null, "30.0", problemCode) });

            // Any page other than start-over, or no page, counts as no repair offered.
            Assert.Equal(offersRepair, (page as StartOverInstallationStageViewModel)?.IsRepairButtonVisible ?? false);
        }

        /// <summary>
        /// Unlike SpecialModeTests.Parse, this helper does not assert that parsing succeeded.
        /// </summary>
        internal static void Parse(params string[] args)
        {
            var argsParserService = ContainerConfig.Container.Resolve<IArgsParserService>();
            argsParserService.RawArgs = args;
            argsParserService.ParseResult();
        }

        /// <summary>
        /// Runs the UI-mode check to completion and returns ViewModelOnFailure, which the tests
        /// expect to be null when the check passes.
        /// </summary>
        private static async Task<BaseViewModel> Check<T>(ICollection<DeviceDataBundle> bundles) where T : IPreInstallUiModeChecker
        {
            var checker = ContainerConfig.Container.Resolve<T>();
            await checker.StartCheckingWithUIAsync(bundles);
            return checker.ViewModelOnFailure;
        }

        /// <summary>
        /// The returned folder becomes the directory of the installer INF path in Bundle, which is
        /// how the package size reaches the disk check.
        /// </summary>
        private static string Package(string root, string name, long size)
        {
            var packageFolder = Directory.CreateDirectory(Path.Combine(root, name)).FullName;
            using var file = File.Create(Path.Combine(packageFolder, "driver.bin"));
            // SetLength gives the file its size without writing any data.
            file.SetLength(size);
            return packageFolder;
        }

        /// <summary>
        /// The folder defaults to the relative "store", the same folder the driver in use is given.
        /// </summary>
        private static DeviceDataBundle Bundle(bool display, string inUse, string installer, int? problemCode = null, string folder = "store")
        {
            IDevice device = display
                ? new DisplayDevice { DisplayName = "gpu", DeviceProblemCode = problemCode }
                : new MediaDevice { DisplayName = "audio", DeviceProblemCode = problemCode };
            // A null or empty version in use means the device has no driver in use.
            return new DeviceDataBundle(string.IsNullOrEmpty(inUse) ? null : Inf(display, inUse, "store"), device, Inf(display, installer, folder));
        }

        private static IInfFile Inf(bool display, string version, string folder)
        {
            InfFileBase inf = display ? new DisplayInfFile() : new MediaInfFile();
            inf.InfFilePath = Path.Combine(folder, "driver.inf");
            // The version string follows the comma of a DriverVer entry with a fixed date, so
            // "31.0" against "30.0" reads as a newer driver.
            inf.VersionSection = new VersionSection(InfFileTests.Section("Version", "DriverVer=1/1/2023," + version));
            return inf;
        }
    }
}
