/*
 * Checks the special modes started by switches: which mode the finder picks, the exit code of
 * silent mode with no devices, and the files that package creation and driver extraction write.
 * Each test gets a fresh installer folder and target folder, filled by the constructor and deleted
 * by Dispose. Modes that need installer drivers run in a child scope where a fixed list of INF
 * objects replaces the installer driver collector.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Autofac;
using CommandLine;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Services.Collectors.DriverCollector.InstallerDriverCollector;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder;
using Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes;
using Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.CreateMupMode;
using Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.PassiveMode;
using Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.SilentMode;
using Xunit;

namespace Installer.Tests.Program
{
    /// <summary>
    /// Runs in an installer folder holding a MUP tool, a document and a flat graphics driver folder.
    /// </summary>
    public sealed class SpecialModeTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so these folders are not shared between
        /// tests.
        /// </summary>
        private readonly InstallerFolder _installer = new InstallerFolder();
        /// <summary>
        /// CreateTempSubdirectory makes a new, uniquely named folder under the temp path.
        /// </summary>
        private readonly string _target = Directory.CreateTempSubdirectory().FullName;

        public SpecialModeTests()
        {
            Directory.CreateDirectory(Path.Combine(_installer.Path, "MUP"));
            Directory.CreateDirectory(Path.Combine(_installer.Path, "gfx"));
            // The files are empty, and the MUP and gfx folders created above must exist before
            // they can be written into.
            foreach (var file in new[] { "MUP/mup.exe", "models.txt", "gfx/igdlh64.inf", "gfx/igdkmd64.sys" })
            {
                File.WriteAllText(Path.Combine(_installer.Path, file), string.Empty);
            }
        }

        public void Dispose()
        {
            _installer.Dispose();
            // The target is deleted with its contents, including any zip or extracted drivers.
            Directory.Delete(_target, true);
        }

        /// <summary>
        /// ExitCodeTests also uses this helper. Asserting Parsed makes a bad command line fail here
        /// rather than in a later assert.
        /// </summary>
        internal static void Parse(string commandLine)
        {
            var argsParserService = ContainerConfig.Container.Resolve<IArgsParserService>();
            argsParserService.RawArgs = commandLine.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            argsParserService.ParseResult();
            Assert.Equal(ParserResultType.Parsed, argsParserService.ParserSummaryResult);
        }

        [Theory]
        [InlineData("", null)]
        [InlineData("-?", nameof(HelpMode))]
        [InlineData("--ver", nameof(OnlyVersionMode))]
        [InlineData("-v EXTRACTDRIVERS=out", nameof(ExtractDriversMupMode))]
        [InlineData("--createMup out/package.zip", nameof(CreateMupMode))]
        [InlineData("-s -u --noExtras", nameof(SilentMode))]
        [InlineData("-p", nameof(PassiveMode))]
        [InlineData("--autoinstall Update=Initialize", nameof(AutoInstallMode))]
        public void Finder_PicksTheModeTheSwitchAsksFor(string commandLine, string mode)
        {
            Parse(commandLine);
            var finder = ContainerConfig.Container.Resolve<ISpecialModeFinder>();

            // A mode counts only when one is found and it can run. The empty line must give
            // neither.
            Assert.Equal(mode != null, finder.IsAnySpecialModeToExecute() && finder.CanRunSpecialMode());
            if (mode != null)
            {
                // The type name pins the exact mode, e.g. "-v EXTRACTDRIVERS=out" must give
                // ExtractDriversMupMode.
                Assert.Equal(mode, finder.ModeToExecute.GetType().Name);
            }
        }

        /// <summary>
        /// No device is read here, so update and uninstall both find none.
        /// </summary>
        [Theory]
        [InlineData("-s")]
        [InlineData("-s -u")]
        public async Task SilentMode_WithNoSupportedDevice_GivesTheNoDeviceCode(string commandLine)
        {
            Parse(commandLine);
            // Uninstall (-u) ends with the same code as update.
            Assert.Equal(WinExitCodes.DRIVER_FILE_NOT_FOUND, await ContainerConfig.Container.Resolve<ISilentMode>().ExecuteModeAsync());
        }

        [Fact]
        public async Task CreateMup_ZipsTheDriverFolderTheProgramTheMupToolAndTheDocuments()
        {
            // The out folder does not exist beforehand, so the mode has to create it.
            var package = Path.Combine(_target, "out", "package.zip");
            // A value starting with '/' would read as a switch, so the path is given relative.
            Parse("--createMup " + Path.GetRelativePath(Environment.CurrentDirectory, package));

            Assert.Equal(WinExitCodes.SUCCESS, await RunAsync<CreateMupMode>(GraphicsInf()));
            using var zip = ZipFile.OpenRead(package);
            // Driver files go under Drivers/Graphics, while mup.exe, models.txt and the running
            // executable's file name sit at the root.
            var expected = new[] { "Drivers/Graphics/igdlh64.inf", "Drivers/Graphics/igdkmd64.sys", "mup.exe", "models.txt", Path.GetFileName(Environment.ProcessPath) };
            // Both sides are sorted, so the order of entries in the zip does not matter.
            Assert.Equal(expected.Order(), zip.Entries.Select(e => e.FullName).Order());
        }

        [Fact]
        public async Task ExtractDrivers_CopiesEachDriverFolderBelowTheTarget()
        {
            Directory.CreateDirectory(Path.Combine(_installer.Path, "audio"));
            File.WriteAllText(Path.Combine(_installer.Path, "audio", "IntcDAud.inf"), string.Empty);
            // Here the target path is absolute.
            Parse("-v EXTRACTDRIVERS=" + _target);

            var audio = new MediaInfFile { InfFilePath = Path.Combine(_installer.Path, "audio", "IntcDAud.inf") };
            // Both driver folders are passed in, so each must be copied.
            Assert.Equal(WinExitCodes.SUCCESS, await RunAsync<ExtractDriversMupMode>(GraphicsInf(), audio));
            // Each folder keeps its own name under Production/Windows10-x64 in the target.
            var production = Path.Combine(_target, "Production", "Windows10-x64");
            Assert.True(File.Exists(Path.Combine(production, "gfx", "igdkmd64.sys")));
            Assert.True(File.Exists(Path.Combine(production, "audio", "IntcDAud.inf")));
        }

        private DisplayInfFile GraphicsInf() =>
            new DisplayInfFile { InfFilePath = Path.Combine(_installer.Path, "gfx", "igdlh64.inf"), IsIntelManufacturer = true, IsGfxDriver = true };

        /// <summary>
        /// The Windows INF reader cannot run here, so the test's INF files stand in for what it
        /// reads from the installer folder; the container joins the rest.
        /// </summary>
        private static async Task<WinExitCodes> RunAsync<TMode>(params IInfFile[] infs) where TMode : IMode
        {
            // Registrations in the child scope take precedence over the container's only within
            // this scope. Disposing the scope after the run leaves the shared container as it was.
            using var scope = ContainerConfig.Container.BeginLifetimeScope(builder =>
            {
                builder.RegisterInstance<IInstallerDriverCollector>(new InstallerInfs(infs));
                // Registers the concrete mode so it resolves with its dependencies from the scope.
                builder.RegisterType<TMode>();
            });
            return await scope.Resolve<TMode>().ExecuteModeAsync();
        }

        private sealed class InstallerInfs : IInstallerDriverCollector
        {
            /// <summary>
            /// The list is wrapped in an already completed task, so awaiting the lazy value yields
            /// it at once.
            /// </summary>
            public InstallerInfs(ICollection<IInfFile> infs) => InstallerInfFiles = new AsyncLazy<ICollection<IInfFile>>(() => Task.FromResult(infs));

            public AsyncLazy<ICollection<IInfFile>> InstallerInfFiles { get; }
        }
    }
}
