/*
 * Tests the INF models and their readers. It covers maker and driver-class detection from provider
 * and file names, product-family to core-family mapping, Version and Models section parsing, and
 * the depth-limited INF search. Sections are built in memory by the Section helper, so no INF text
 * is parsed. The search tests build folder trees in an InstallerFolder and resolve the locators
 * from the shared container.
 */
using System;
using System.IO;
using System.Linq;
using Autofac;
using Installer.Core;
using Installer.Core.Models.Enums;
using Installer.Core.Models.InfFileApiModels.Directives;
using Installer.Core.Models.InfFileApiModels.Sections;
using Installer.Core.Models.InfFileApiModels.Sections.Models;
using Installer.Core.Models.InfFileApiModels.Sections.Models.Identifiers.IdentifierTypes;
using Installer.Core.Models.InfFileApiModels.Sections.Version;
using Installer.Core.Services.Locators.FileLocator;
using Installer.Core.Services.Locators.InstallerLocator;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers.GfxCoreFamilyReader;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers.IntelGfxDriverDefiner;
using Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.DisplayInfFileLoader.Loaders;
using Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.Helpers.AudioDriverDefiner;
using Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.Helpers.GfxDriverDefiner;
using Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.Helpers.ManufacturerDefiner;
using Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.Helpers.VersionSectionReader;
using Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.InfFileBaseLoader.Loaders;
using Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.MediaInfFileLoader;
using Installer.Core.Services.Readers.InfFilesReader.InfFileLoader.Loaders.MediaInfFileLoader.Loaders;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Xunit;

namespace Installer.Tests.Core
{
    public class InfFileTests
    {
        /// <summary>
        /// The first listed graphics and audio INF names serve as real driver file names for the
        /// class tests.
        /// </summary>
        private static readonly string GfxName = Installer.Core.Constants.GraphicsDriverInfFileNames.First();
        private static readonly string AudioName = Installer.Core.Constants.AudioDriverInfFileNames.First();

        [Fact]
        public void ManufacturerLoader_KnowsTheMakerByProviderNameIgnoringCase()
        {
            var loader = new ManufacturerLoader(new ManufacturerDefiner(), new VersionSectionReader());
            // The provider value is upper-cased, so the maker check has to ignore case; the other
            // provider gives the negative case.
            var known = new DisplayInfFile { VersionSection = new VersionSection(Section("Version", "Provider=" + Installer.Core.Constants.IntelManufacturerPossibleNames.First().ToUpperInvariant())) };
            var other = new DisplayInfFile { VersionSection = new VersionSection(Section("Version", "Provider=Contoso")) };

            loader.LoadProperty(known);
            loader.LoadProperty(other);

            Assert.True(known.IsIntelManufacturer);
            Assert.False(other.IsIntelManufacturer);
        }

        /// <summary>
        /// Columns are the file name, the maker flag, the expected graphics result and the expected
        /// audio result. A driver is recognised only when the maker flag is set and the name
        /// matches. The upper-cased graphics name shows that graphics names match ignoring case.
        /// </summary>
        public static TheoryData<string, bool, bool, bool> DriverFiles => new()
        {
            { GfxName.ToUpperInvariant(), true, true, false },
            { GfxName, false, false, false },
            { AudioName, true, false, true },
            { AudioName, false, false, false },
            { "other.inf", true, false, false },
        };

        [Theory, MemberData(nameof(DriverFiles))]
        public void ClassLoaders_TellGraphicsAndAudioDriversByFileName(string fileName, bool isMaker, bool isGfx, bool isAudio)
        {
            var path = Path.Combine("package", fileName);
            var display = new DisplayInfFile { InfFilePath = path, IsIntelManufacturer = isMaker };
            var media = new MediaInfFile { InfFilePath = path, IsIntelManufacturer = isMaker };

            // The same row feeds both loaders, so a graphics name must leave the audio flag false,
            // and the other way round.
            new GfxDriverInfoLoader(new GfxDriverDefiner()).Load(display);
            new MediaInfFileLoader(new IMediaLoader[] { new AudioDriverInfoLoader(new AudioDriverDefiner()) }).Load(media);

            Assert.Equal(isGfx, new IntelGfxDriverDefiner().IsIntelGfxDriver(display));
            Assert.Equal(isAudio, media.IsIntelAudioDriver);
        }

        [Theory]
        [InlineData(17u, GfxCoreFamily.Gen12)] // named families win over the integer ranges
        [InlineData(20u, GfxCoreFamily.Gen11)]
        [InlineData(3u, GfxCoreFamily.Gen9)] // unnamed ones fall back to the ranges
        [InlineData(18u, GfxCoreFamily.Gen11)]
        [InlineData(25u, GfxCoreFamily.Gen12)]
        public void GfxCoreFamilyReader_MapsProductFamilies(uint productFamily, GfxCoreFamily expected)
        {
            // The uint is cast to the enum, so InlineData can pass product families as plain
            // numbers, including values with no named member.
            Assert.Equal(expected, new GfxCoreFamilyReader().GetCoreFamily((GfxProductFamily)productFamily));
        }

        [Fact]
        public void Sections_GiveDriverVersionModelsDecorationAndTypedIds()
        {
            // DriverVer splits at the comma into two values, and the test expects Version to come
            // from the second one, 31.0.101.3222.
            var inf = new DisplayInfFile { VersionSection = new VersionSection(Section("Version", "DriverVer=7/28/2022,31.0.101.3222")) };
            // The Models line becomes one directive with three values: install section name,
            // hardware id, then compatible ids. The decoration NTamd64.10.0...16299 is expected to
            // give architecture amd64, OS 10.0 and build 16299.
            var models = new ModelsSection(Section("Mfg.NTamd64.10.0...16299", @"Desc=Inst_DS,PCI\VEN_1234&DEV_0001,PCI\VEN_1234&CC_0300"), "NTamd64.10.0...16299");
            // A bare NT decoration carries no architecture or OS version, so both are expected to
            // be null; this section has no directives.
            var generic = new ModelsSection(Section("Mfg.NT"), "NT");
            var entry = models.ModelsEntries.Single();

            Assert.Equal(new Version(31, 0, 101, 3222), inf.Version);
            Assert.Equal(("amd64", 10, 0, 16299), (models.Architecture, models.OsMajorVersion, models.OsMinorVersion, models.BuildNumber));
            Assert.Equal((null, null), (generic.Architecture, generic.OsMajorVersion));
            Assert.Equal("Inst_DS", entry.InstallSectionName);
            Assert.IsType<PciIdentifier>(entry.HardwareId);
            // Equality is expected to hold against a lower-cased PnpIdentifier even though the id
            // was written in upper case, while ToString of the compatible id keeps the written
            // case.
            Assert.Equal(new PnpIdentifier(@"pci\ven_1234&dev_0001"), entry.HardwareId);
            Assert.Equal(@"PCI\VEN_1234&CC_0300", entry.CompatibleIds.Single().ToString());
        }

        /// <summary>
        /// The installer's INF files are searched as the installer driver collector searches them:
        /// four levels below the installer folder, nothing beside it.
        /// </summary>
        [Fact]
        public void InstallerInfSearch_FindsTheInfFilesOfTheInstallerFolderTreeOnly()
        {
            using var installer = new InstallerFolder();
            var outside = Directory.CreateTempSubdirectory().FullName;
            File.WriteAllText(Path.Combine(outside, "beside.inf"), string.Empty);
            // Depths below the installer folder are: root.inf 0, one.inf 1, four.inf 4, five.inf
            // 5. With a limit of 4, five.inf is too deep, readme.txt fails the pattern and
            // beside.inf lies outside, so three names are expected.
            foreach (var path in new[] { "root.inf", "a/one.inf", "a/b/c/d/four.inf", "a/b/c/d/e/five.inf", "a/readme.txt" })
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.Combine(installer.Path, path)));
                File.WriteAllText(Path.Combine(installer.Path, path), string.Empty);
            }

            var infs = ContainerConfig.Container.Resolve<IFileLocator>()
                .GetFiles(ContainerConfig.Container.Resolve<IInstallerLocator>().LocateInstallerDirectory().FullName, "*.inf", 4);

            Assert.Equal(new[] { "four.inf", "one.inf", "root.inf" }, infs.Select(Path.GetFileName).OrderBy(n => n));
            Directory.Delete(outside, true);
        }

        [Fact]
        public void FileSearchWithUnlimitedDepth_FindsFilesAtEveryLevel()
        {
            using var folder = new InstallerFolder();
            Directory.CreateDirectory(Path.Combine(folder.Path, "a", "b"));
            File.WriteAllText(Path.Combine(folder.Path, "a", "b", "deep.inf"), string.Empty);

            // A depth of -1 is expected to mean no limit, reaching the file two folders down.
            var infs = ContainerConfig.Container.Resolve<IFileLocator>().GetFiles(folder.Path, "*.inf", -1);

            Assert.Equal(new[] { "deep.inf" }, infs.Select(Path.GetFileName));
        }

        /// <summary>
        /// Builds a section from key=value lines. Each line splits at its first '=' only, and the
        /// right side splits at every comma into the value list. Every line must contain '=', or
        /// parts[1] does not exist; with no lines the section has no directives.
        /// </summary>
        internal static SectionBase Section(string name, params string[] lines) => new()
        {
            SectionName = name,
            Directives = lines.Select(line => line.Split('=', 2))
                .Select(parts => new DirectiveBase { SectionName = name, Key = parts[0], Values = parts[1].Split(',').ToList() })
                .ToList()
        };
    }
}
