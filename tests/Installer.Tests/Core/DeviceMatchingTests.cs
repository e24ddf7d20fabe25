/*
 * Tests driver matching on in-memory data. The nested Sources class serves fixed devices and INF
 * files, and Inf builds each INF from a short spec. Matcher and StoreSelector wire the real
 * matcher and driver store selectors over one Sources. The tests check which installer INF each
 * device gets, how driver type switches narrow the choice, which store INFs count as unused, which
 * devices the bundle collector keeps, and which product family is read from an INF.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Models.InfFileApiModels.Sections.Models;
using Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.Factory;
using Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes;
using Installer.Core.Models.InfFileApiModels.Sections.Version;
using Installer.Core.Services.Collectors.DeviceBundleCollector;
using Installer.Core.Services.Collectors.DeviceCollector;
using Installer.Core.Services.Collectors.DriverCollector;
using Installer.Core.Services.Collectors.DriverCollector.InstallerDriverCollector;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Services.CommandLineArgsParser.ArgsParserCustomChecker;
using Installer.Core.Services.CommandLineArgsParser.ArgsParserCustomChecker.Checkers;
using Installer.Core.Services.DeviceInfFileMatcher;
using Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator;
using Installer.Core.Services.DeviceInfFileMatcher.CompatibilityValidator.Validators;
using Installer.Core.Services.DeviceInfFileMatcher.DriverStoreInfSelector;
using Installer.Core.Services.DeviceInfFileMatcher.DriverStoreInfSelector.Selectors;
using Installer.Core.Services.DeviceInfFileMatcher.InstallerInfSelector;
using Installer.Core.Services.DeviceInfFileMatcher.InstallerInfSelector.Selectors;
using Installer.Core.Services.DeviceInfFileMatcher.InstallerInfSelector.Selectors.DisplayClassSelector;
using Installer.Core.Services.DeviceInfFileMatcher.InstallerInfSelector.Selectors.DisplayClassSelector.CustomSelectors;
using Installer.Core.Services.DriverInUseChecker;
using Installer.Core.Services.Readers.DevicesReader.DeviceHelpers.StringToIdentifierConverter;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers.GfxProductFamilyReader;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Xunit;

namespace Installer.Tests.Core
{
    public class DeviceMatchingTests
    {
        /// <summary>
        /// Hardware ID of the test GPU. GpuDevice lists it after a more specific SUBSYS form, and
        /// the INF specs reuse it as a model entry.
        /// </summary>
        internal const string Gpu = @"PCI\VEN_8086&DEV_9A49";
        /// <summary>
        /// Compatible ID of the GPU, so an INF that lists only this ID matches through compatible
        /// IDs, as the "class" row shows.
        /// </summary>
        private const string GpuClass = @"PCI\VEN_8086&CC_030000";
        internal const string Audio = @"HDAUDIO\FUNC_01&VEN_8086&DEV_2812";
        /// <summary>
        /// Models decoration for the running architecture: NTarm64 on Arm64 and NTamd64 on any
        /// other, so the matching INFs fit the machine running the tests.
        /// </summary>
        internal static readonly string ThisSystem = RuntimeInformation.OSArchitecture == Architecture.Arm64 ? "NTarm64" : "NTamd64";
        /// <summary>
        /// Decoration for an OS one major version above the running one. For example, an x64 system
        /// reporting major version 10 gets NTamd64.11, so an INF that uses it should not fit.
        /// </summary>
        private static readonly string NextOs = $"{ThisSystem}.{Environment.OSVersion.Version.Major + 1}";

        /// <summary>
        /// Row one expects "new": ia64 and next fail the system check and other fails the device
        /// check, so 31.0 under the plain NT decoration beats old at 30.0. Row two matches through
        /// the compatible ID only, and in row three nothing fits, so the expected result is null.
        /// </summary>
        public static TheoryData<string[], string> InstallerInfs => new()
        {
            { new[] { $"old|30.0|{ThisSystem}|{Gpu}", $"new|31.0|NT|{Gpu}", $"ia64|32.0|NTia64|{Gpu}", $"next|33.0|{NextOs}|{Gpu}", $@"other|34.0|{ThisSystem}|PCI\VEN_8086&DEV_FFFF" }, "new" },
            { new[] { $"class|30.0|{ThisSystem}|{GpuClass}", $@"other|34.0|{ThisSystem}|PCI\VEN_8086&DEV_FFFF" }, "class" },
            { new[] { $"ia64|32.0|NTia64|{Gpu}", $"next|33.0|{NextOs}|{Gpu}" }, null },
        };

        [Theory, MemberData(nameof(InstallerInfs))]
        public async Task Matcher_GivesTheNewestInstallerInfThatFitsThisSystemAndDevice(string[] infs, string expected)
        {
            var sources = new Sources(new[] { GpuDevice("gpu") }, infs.Select(i => Inf<DisplayInfFile>(i.Split('|'))).ToArray());

            // Single requires exactly one bundle for the one device, even in the null row where no
            // INF fits.
            var bundle = (await Matcher(sources).MatchDriversForDevicesAsync(await sources.GfxAndOtherDevices)).Single();

            Assert.Equal(expected, Name(bundle.MatchingInstallerInf));
        }

        [Theory]
        [InlineData("", "legacy")]
        [InlineData("--integrated", "integrated")]
        [InlineData("--discrete", "discrete")]
        [InlineData("--unified", "unified")]
        [InlineData("--onecore", "unified")]
        [InlineData("--legacy", "legacy")]
        public async Task DriverTypeSwitches_NarrowTheDisplayInfs(string switches, string expected)
        {
            // Three DCH INFs, one per purpose, plus a non-DCH legacy INF with the highest version.
            // With no switch the legacy INF is expected, and --onecore is expected to pick the
            // unified one.
            var infs = new[] { Dch("integrated|30.0", GfxDchInfFilePurpose.Integrated), Dch("discrete|31.0", GfxDchInfFilePurpose.Discrete),
                Dch("unified|32.0", GfxDchInfFilePurpose.Unified), Inf<DisplayInfFile>($"legacy|33.0|{ThisSystem}|{Gpu}".Split('|')) };
            var sources = new Sources(new[] { GpuDevice("gpu") }, infs);

            var bundle = (await Matcher(sources, switches).MatchDriversForDevicesAsync(await sources.GfxAndOtherDevices)).Single();

            Assert.Equal(expected, Name(bundle.MatchingInstallerInf));
        }

        [Fact]
        public async Task DriverStore_GivesTheUnusedIntelInfsOfADeviceButNotTheOneInUse()
        {
            // Three store INFs fit the GPU. The fourth, foreign, lists a different device ID, so
            // it never fits.
            var store = new[] { "inUse", "spare", "usedByOther" }.Select(n => Inf<DisplayInfFile>(n, "30.0", ThisSystem, Gpu))
                .Append(Inf<DisplayInfFile>("foreign", "30.0", ThisSystem, @"PCI\VEN_8086&DEV_FFFF")).ToArray();
            // The tested device uses inUse and a second device uses usedByOther, and the in-use
            // checker, built over the same Sources, sees both.
            var device = GpuDevice("gpu", store[0].InfFilePath);
            var sources = new Sources(new[] { device, GpuDevice("other", store[2].InfFilePath) }, Array.Empty<IInfFile>(), store);

            var unused = await StoreSelector(sources).CollectUnusedIntelDriversForDeviceAsync(device);

            // Only spare is left: it fits the device and is used neither by this device nor by the
            // other one.
            Assert.Equal(new[] { "spare" }, unused.Select(Name));
        }

        [Fact]
        public async Task BundleCollector_KeepsSupportedDevicesAndThoseWithADriverInUse()
        {
            var installer = new IInfFile[] { Inf<DisplayInfFile>("gfx", "31.0", ThisSystem, Gpu), Inf<MediaInfFile>("audio", "10.0", ThisSystem, Audio) };
            var store = new IInfFile[] { Inf<DisplayInfFile>("gfxOld", "30.0", ThisSystem, Gpu), Inf<MediaInfFile>("audioOld", "9.0", ThisSystem, Audio) };
            // Devices of both classes with and without a driver store path, plus a display device
            // whose ID no INF lists.
            var devices = new IDevice[]
            {
                new MediaDevice { DisplayName = "audioInUse", HardwareIds = Ids(Audio), DriverStoreLocationPath = store[1].InfFilePath },
                new MediaDevice { DisplayName = "audio", HardwareIds = Ids(Audio) },
                GpuDevice("gpuInUse", store[0].InfFilePath),
                GpuDevice("gpu"),
                new DisplayDevice { DisplayName = "unsupported", HardwareIds = Ids(@"PCI\VEN_1234&DEV_0001") },
            };
            var sources = new Sources(devices, installer, store);
            var collector = new DeviceBundleCollector(sources, Matcher(sources), new DeviceBundleDetailsPreparer());

            // The unsupported device is dropped from both lists. Names sorts the names, so bundle
            // order is not checked here.
            Assert.Equal("audio,audioInUse,gpu,gpuInUse", Names(await collector.DisplayAndAudioDevicesSupportedByInstaller));
            Assert.Equal("audio,audioInUse,gpu,gpuInUse", Names(await collector.DisplayAndOtherDevicesSupportedByInstaller));
            // The device array starts with media devices, yet the first bundle must be a display
            // device, so a display bundle has to come first.
            Assert.IsType<DisplayDevice>((await collector.DisplayAndOtherDevicesSupportedByInstaller).First().Device);
            // Only devices with a driver store path count as having a driver in use.
            Assert.Equal("gpuInUse", Names(await collector.IntelDisplayDevicesSupportedByInstallerWithDriversInUse));
            Assert.Equal("audioInUse", Names(await collector.AudioDevicesSupportedByInstallerWithDriverInUse));
        }

        [Theory]
        [InlineData(new[] { $"iDG2D_w10_DS,{GpuClass}", $"iTGLD_w10_DS,{Gpu}" }, GfxProductFamily.Tigerlake)] // a hardware ID beats a compatible ID
        [InlineData(new[] { $"iXXXD_w10_DS,{Gpu}" }, GfxProductFamily.Unknown)]
        [InlineData(new[] { @"iTGLD_w10_DS,PCI\VEN_8086&DEV_FFFF" }, null)]
        public void GfxProductFamilyReader_TakesTheFamilyFromTheMatchingInstallSection(string[] entries, GfxProductFamily? expected)
        {
            // Each entry becomes a "Gpu=section,id" line in the models section, so the install
            // section name travels with its ID.
            var inf = Inf<DisplayInfFile>(new[] { "gfx", "31.0", ThisSystem }.Concat(entries.Select(e => "Gpu=" + e)).ToArray());

            // Row two shows that an unrecognised section name gives Unknown. Row three, where no
            // entry lists a GPU ID, gives null rather than a family.
            Assert.Equal(expected, new GfxProductFamilyReader(Validation()).GetProductFamily(new DeviceDataBundle(null, GpuDevice("gpu"), inf)));
        }

        /// <summary>
        /// Each caller gets a fresh validator manager that checks the OS decoration and the
        /// identifiers.
        /// </summary>
        private static CompatibilityValidationManager Validation() => new(new OperatingSystemInfValidator(), new IdentifierInfValidator());

        private static DriverStoreInfFileSelector StoreSelector(Sources sources)
        {
            // One in-use checker over Sources is shared by the display and media store selectors,
            // so both judge use against the same device list.
            var inUseChecker = new DriverInUseChecker(sources);
            return new DriverStoreInfFileSelector(new DisplayDriverStoreInfSelector(sources, Validation(), inUseChecker),
                new MediaDriverStoreInfSelector(sources, Validation(), inUseChecker));
        }

        private static DeviceInfFileMatcher Matcher(Sources sources, string switches = "")
        {
            // No custom checkers are given, so only the switch syntax is parsed.
            var args = new ArgsParserService(new ArgsPreparer(), new ArgsParserCustomChecker(Array.Empty<ICustomParserChecker>()))
            {
                // RemoveEmptyEntries turns the empty switch string into no arguments instead of
                // one empty argument.
                RawArgs = switches.Split(' ', StringSplitOptions.RemoveEmptyEntries)
            };
            args.ParseResult();
            // One custom selector per driver type switch, and all of them read the same parsed
            // arguments.
            var customSelectors = new ICustomSelector[] { new IntegratedDriverSelector(args), new DiscreteDriverSelector(args),
                new UnifiedDriverSelector(args), new OneCoreDriverSelector(args), new LegacyDriverSelector(args) };
            var classSelectors = new IClassSelector[] { new DisplayClassSelector(Validation(), customSelectors), new MediaClassSelector(Validation()) };
            // The installer selector is given the display and media class selectors, a general
            // class selector, and Sources for the installer INFs.
            return new DeviceInfFileMatcher(StoreSelector(sources), new InstallerInfSelector(classSelectors, new GeneralClassSelector(Validation()), sources));
        }

        internal static IList<IIdentifier> Ids(params string[] ids) => new StringToIdentifierConverter(new IdentifierFactory()).Convert(ids, IdentifierType.Unknown);

        /// <summary>
        /// The hardware IDs go from most to least specific, with the SUBSYS form first. The
        /// compatible IDs are GpuClass and a shorter class ID.
        /// </summary>
        internal static DisplayDevice GpuDevice(string name, string driverStorePath = null) => new()
        {
            DisplayName = name, HardwareIds = Ids(Gpu + "&SUBSYS_00008086", Gpu), CompatibleIds = Ids(GpuClass, @"PCI\CC_0300"),
            DriverStoreLocationPath = driverStorePath,
        };

        /// <summary>
        /// name, driver version, models decoration, then "description=install-section,ids" lines or
        /// a lone hardware ID.
        /// </summary>
        internal static T Inf<T>(params string[] parts) where T : InfFileBase, new() => new()
        {
            // For example, Inf("gfx", "31.0", ThisSystem, Gpu) gives the path store plus gfx.inf,
            // a DriverVer ending in 31.0, and one models section Mfg.<ThisSystem> holding
            // Device=Install,<Gpu>. Parts that contain '=' are kept as they are.
            InfFilePath = Path.Combine("store", parts[0] + ".inf"),
            IsIntelManufacturer = true,
            VersionSection = new VersionSection(InfFileTests.Section("Version", "DriverVer=1/1/2023," + parts[1])),
            ModelsSections = new List<ModelsSection>
            {
                new(InfFileTests.Section("Mfg." + parts[2], parts.Skip(3).Select(e => e.Contains('=') ? e : "Device=Install," + e).ToArray()), parts[2])
            },
        };

        private static DisplayInfFile Dch(string nameAndVersion, GfxDchInfFilePurpose purpose)
        {
            // Every DCH spec gets ThisSystem and Gpu, so all of these INFs fit the test GPU and
            // only the design type and purpose tell them apart.
            var inf = Inf<DisplayInfFile>($"{nameAndVersion}|{ThisSystem}|{Gpu}".Split('|'));
            inf.DesignType = InfFileDesignType.Dch;
            inf.DchPurpose = purpose;
            return inf;
        }

        /// <summary>
        /// A missing INF maps to null, so theories can expect null when nothing matches.
        /// </summary>
        private static string Name(IInfFile inf) => inf == null ? null : Path.GetFileNameWithoutExtension(inf.InfFilePath);

        private static string Names(IEnumerable<DeviceDataBundle> bundles) => string.Join(",", bundles.Select(b => b.Device.DisplayName).Order());

        /// <summary>
        /// Stands in for the machine: its present devices and the INF files of the installer and
        /// of the driver store.
        /// </summary>
        internal sealed class Sources : IDevicesCollector, IDriverStoreDriverCollector, IInstallerDriverCollector
        {
            public Sources(IDevice[] devices, IInfFile[] installerInfs, IInfFile[] storeInfs = null)
            {
                storeInfs ??= Array.Empty<IInfFile>();
                // The same device array backs all three device lists.
                IntelGfxAndOtherDevices = IntelAudioAndOtherDevices = GfxAndOtherDevices = Lazy<IDevice>(devices);
                InstallerInfFiles = Lazy(installerInfs);
                IntelInfFiles = Lazy(storeInfs);
                // The installer INF list is served unfiltered, while these two lists keep only the
                // store INFs of their own type.
                IntelDisplayInfFiles = Lazy<DisplayInfFile>(storeInfs.OfType<DisplayInfFile>().ToList());
                IntelAudioInfFiles = Lazy<MediaInfFile>(storeInfs.OfType<MediaInfFile>().ToList());
            }

            public AsyncLazy<ICollection<IDevice>> IntelGfxAndOtherDevices { get; }
            public AsyncLazy<ICollection<IDevice>> IntelAudioAndOtherDevices { get; }
            public AsyncLazy<ICollection<IDevice>> GfxAndOtherDevices { get; }
            public AsyncLazy<ICollection<IInfFile>> InstallerInfFiles { get; }
            public AsyncLazy<ICollection<IInfFile>> IntelInfFiles { get; }
            public AsyncLazy<ICollection<DisplayInfFile>> IntelDisplayInfFiles { get; }
            public AsyncLazy<ICollection<MediaInfFile>> IntelAudioInfFiles { get; }

            /// <summary>
            /// Wraps an already finished task, so awaiting any list completes at once with the
            /// given collection.
            /// </summary>
            private static AsyncLazy<ICollection<T>> Lazy<T>(ICollection<T> items) => new(() => Task.FromResult(items));
        }
    }
}
