/*
 * Tests how driver and device data become operations and results. It covers the operation definers
 * and their ordering, the executor with its reversal on failure, single operations, the
 * pre-operation step that picks drivers to install and uninstall, final-result merging and the
 * graphics post-operation step. Most services come from the shared ContainerConfig.Container.
 * Tests needing other collaborators open a child lifetime scope registering TempDriverStore or a
 * Sources instance, which leaves the shared container's registrations unchanged. Some tests set
 * state on shared services such as the argument parser and the status informer, which relies on
 * the tests running one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autofac;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Models.Results;
using Installer.Core.Services.Collectors.DeviceCollector;
using Installer.Core.Services.Collectors.DriverCollector;
using Installer.Core.Services.Collectors.DriverCollector.InstallerDriverCollector;
using Installer.Core.Resources.Languages;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Services.InstallationStatusInformer;
using Installer.Core.Services.Locators.DriverStoreLocator;
using Installer.Core.Services.Readers.DevicesReader.DeviceModels;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Core.Services.ResourcesManagers.Helpers.TemporaryFolderManager;
using Installer.Core.Utilities;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.BehaviourDeviceSelector;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.Executors.GeneralPreOpsExecutor;
using Installer.Services.BehaviourExecutor.DeviceBehaviourExecutor.Executors.Graphics.Helpers;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Executors.ExecutorHelpers;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Executors.OperationExecutors;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Helpers.Registry.Entry;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.Driver;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.FileSystem.File;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.Process;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DisplayDevicesDefinition;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.MediaDevicesDefinition;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.OperationVariableCollector;
using Installer.Tests.Core;
using Xunit;
using static Installer.Tests.Core.DeviceMatchingTests;
using Gfx = Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationGroups.Gfx;

namespace Installer.Tests.Program
{
    public class BehaviourTests
    {
        [Fact]
        public void GfxInstallDefiner_OrdersTheOperationsOfAnUpdate()
        {
            var inf = Inf<DisplayInfFile>("new", "31.0", ThisSystem, Gpu);
            inf.DesignType = InfFileDesignType.Dch;

            var operations = ContainerConfig.Container.Resolve<IGfxInstallOperationDefiner>()
                .GetOrderedOperations(new List<DriverDataBundle> { new(GpuDevice("gpu"), inf, true) });

            // The operations are expected in run order, each written as its ExecutionOrder and
            // then its type name with "Operation" removed. Orders rise from -100 to 1400, and
            // operations sharing an order must keep the sequence shown, so both the sort and the
            // placing of equal entries are checked.
            Assert.Equal(new[]
            {
                "-100 CreateRegistryEntry", "-100 CreateRegistryEntry", "-9 CreateRegistryEntry", "-9 CreateRegistryEntry",
                "-5 DecompressFile", "-3 InstallInf", "-2 DeleteRegistrySubKey", "-2 DeleteRegistrySubKey", "0 RunProcess", "100 CreateRegistryEntry",
                "100 CreateRegistryEntry", "100 CreateRegistryEntry", "1035 CopyFileOverwrite", "1035 CopyFileOverwrite",
                "1035 CopyFileOverwrite", "1061 RunProcess", "1400 CopyFileOverwrite",
            }, operations.Select(o => $"{o.ExecutionOrder} {o.GetType().Name.Replace("Operation", "")}"));
        }

        [Theory]
        [InlineData(nameof(IGfxInstallOperationDefiner))]
        [InlineData(nameof(IGfxUninstallOperationDefiner))]
        [InlineData(nameof(IAudioInstallOperationDefiner))]
        [InlineData(nameof(IAudioUninstallOperationDefiner))]
        public void Definers_GiveTheSameOperationsWhenAskedAgain(string definerName)
        {
            // The scope registers TempDriverStore, so any definer that searches the driver store
            // looks in the temp folder.
            using var scope = WithTempDriverStore();
            // Each InlineData name picks one of the four definer interfaces by its Name. Single
            // throws unless exactly one matches, and the resolved service is used through
            // IOperationsDefinition.
            var definer = (IOperationsDefinition)scope.Resolve(new[] { typeof(IGfxInstallOperationDefiner),
                typeof(IGfxUninstallOperationDefiner), typeof(IAudioInstallOperationDefiner), typeof(IAudioUninstallOperationDefiner) }
                .Single(t => t.Name == definerName));
            var gfx = Inf<DisplayInfFile>("gfx", "31.0", ThisSystem, Gpu);
            gfx.DesignType = InfFileDesignType.Dch;
            var audio = Inf<MediaInfFile>("audio", "10.0", ThisSystem, Audio);
            audio.IsIntelAudioDriver = true;
            // Definers whose name contains Gfx get the GPU bundle; the audio definers get a media
            // device with the audio INF.
            var data = new List<DriverDataBundle> { definerName.Contains("Gfx")
                ? new(GpuDevice("gpu"), gfx, true)
                : new(new MediaDevice { DisplayName = "audio", HardwareIds = Ids(Audio) }, audio, true) };

            // Only counts are compared: a second call with the same data must give as many
            // operations as the first.
            var first = definer.GetOrderedOperations(data).Count();

            Assert.Equal(first, definer.GetOrderedOperations(data).Count());
        }

        [Fact]
        public void GfxUninstallDefiner_DeletesTheDriverFolderAfterItsSubfolders()
        {
            using var scope = WithTempDriverStore();
            var folder = scope.Resolve<IInstallerVariableCollector>().InstalledDriverDirectoryPath;
            var inf = Inf<DisplayInfFile>("gfx", "31.0", ThisSystem, Gpu);
            inf.DesignType = InfFileDesignType.Dch;

            var operations = scope.Resolve<IGfxUninstallOperationDefiner>().GetOrderedOperations(
                new List<DriverDataBundle> { new(GpuDevice("gpu"), inf, true) })
                .Select(o => o.OperationLoggerDescription).ToList();

            // IndexOf gives -1 for an absent description, so the lower bound 0 requires the
            // subfolder deletion to be present. The upper bound requires it to come no later than
            // the deletion of the folder itself. If that folder deletion is absent, the range
            // 0..-1 is empty and the test fails.
            Assert.InRange(operations.IndexOf($"Delete \"{Path.Combine(folder, "Update Manager")}\" folder"), 0, operations.IndexOf($"Delete \"{folder}\" folder"));
        }

        [Fact]
        public void VersionDword_PacksMajorMinorAndBuild()
        {
            // Packing 200.2.3 gives 200·2^24 + 2·2^16 + 3 = 3355443200 + 131072 + 3 = 3355574275,
            // so major fills the top byte, minor the next byte and build the low 16 bits. The sum
            // is beyond the int range.
            Assert.Equal(3355574275, RegistryDwordValueConverter.ConvertVersionToDwordValue(new Version(200, 2, 3)));
        }

        [Fact]
        public async Task InfOperations_OverNoDevicesOrDrivers_Succeed()
        {
            var none = new List<DriverDataBundle>();

            // Rollback and uninstall INF operations over an empty bundle list have nothing to act
            // on and are expected to report Success.
            foreach (var operation in new DriverOperation[] { new RollbackInfOperation(none, new Gfx()), new UninstallInfOperation(none, new Gfx()) })
            {
                Assert.Equal(OperationResult.Success, (await operation.RunAsync()).OperationResult);
            }
        }

        [Fact]
        public async Task DecompressFile_WithErrorsIgnored_ReportsABrokenArchiveAsAFailure()
        {
            using var folder = new InstallerFolder();
            var archive = Path.Combine(folder.Path, "broken.zip");
            File.WriteAllText(archive, "not a zip");
            // The file holds plain text, not an archive. With IgnoreErrors set, the failure is
            // expected as FailureButContinue rather than a fatal result.
            var operation = new DecompressFileOperation(ContainerConfig.Container.Resolve<ITempFolderManager>(), archive, Path.Combine(folder.Path, "out"))
            {
                IgnoreErrors = true
            };

            Assert.Equal(OperationResult.FailureButContinue, (await operation.RunAsync()).OperationResult);
        }

        [Fact]
        public async Task RunProcess_WaitsForAProgramThatWritesMuchToStandardError()
        {
            // The shell writes 1,000,000 zero bytes to standard error, and the command needs
            // /bin/sh.
            var operation = new RunProcessOperation("/bin/sh") { CommandLineArguments = "-c \"head -c 1000000 /dev/zero >&2\"", WaitOnProcessClose = true };

            // WaitAsync throws TimeoutException after 30 seconds, so a run that never finishes
            // fails the test instead of holding it.
            var result = await operation.RunAsync().WaitAsync(TimeSpan.FromSeconds(30));

            Assert.Equal(OperationResult.Success, result.OperationResult);
        }

        [Theory]
        [InlineData(false, "out/a.txt,out/b.txt")]
        [InlineData(true, "a.txt")]
        public async Task OperationExecutor_RunsTheOperationsInOrder_AndReversesTheDoneOnesWhenOneFails(bool oneFails, string filesLeft)
        {
            using var folder = new InstallerFolder();
            string PathOf(string name) => Path.Combine(folder.Path, name);
            File.WriteAllText(PathOf("a.txt"), "a");
            var temp = ContainerConfig.Container.Resolve<ITempFolderManager>();
            // There are three steps: copy a.txt to out/a.txt, copy that to out/b.txt, then delete
            // a.txt. A clean run leaves only the two copies.
            var operations = new List<DriverOperation>
            {
                new CopyFileOverwriteOperation(temp, PathOf("a.txt"), PathOf("out/a.txt")),
                new CopyFileOverwriteOperation(temp, PathOf("out/a.txt"), PathOf("out/b.txt")),
                new DeleteFileOperation(temp, PathOf("a.txt")),
            };
            if (oneFails)
            {
                // The fourth copy has no source file, so it fails after the first three have run.
                // The expected FatalFailure with only a.txt left means the copies were removed and
                // the deleted file restored.
                operations.Add(new CopyFileOverwriteOperation(temp, PathOf("missing.txt"), PathOf("out/c.txt")));
            }

            var result = await ContainerConfig.Container.Resolve<IOperationExecutor>().ExecuteOperationsAsync(
                new InstallerExecutionInfo { OperationsDefinition = new Plan(operations), VerifyOperationsAfterExecution = true }, CancellationToken.None);

            Assert.Equal(oneFails ? OperationResult.FatalFailure : OperationResult.Success, result.OperationResult);
            // Relative paths are given forward slashes and sorted, so the expected strings hold on
            // every platform.
            Assert.Equal(filesLeft, string.Join(",", Directory.GetFiles(folder.Path, "*", SearchOption.AllDirectories)
                .Select(f => Path.GetRelativePath(folder.Path, f).Replace('\\', '/')).Order()));
        }

        /// <summary>
        /// Each row gives the operation, whether the new and in-use graphics packages have design
        /// type Dc rather than Dch, the switches, and the expected names to install and uninstall.
        /// An Update uninstalls gfxInUse only when it is Dc. --nouninstall empties the uninstall
        /// list for Update but still leaves gfxInUse for StartOver and Uninstallation. A Repair
        /// reinstalls gfxInUse unless it is Dc, when gfxNew is installed instead.
        /// </summary>
        [Theory]
        [InlineData(DeviceOperationType.Update, false, "", "gfxNew", "gfxSpare")]
        [InlineData(DeviceOperationType.Update, true, "", "gfxNew", "gfxInUse,gfxSpare")]
        [InlineData(DeviceOperationType.Update, false, "--nouninstall", "gfxNew", "")]
        [InlineData(DeviceOperationType.StartOver, false, "", "gfxNew", "gfxInUse,gfxSpare")]
        [InlineData(DeviceOperationType.StartOver, false, "--nouninstall", "gfxNew", "gfxInUse")]
        [InlineData(DeviceOperationType.Repair, false, "", "gfxInUse", "gfxSpare")]
        [InlineData(DeviceOperationType.Repair, true, "", "gfxNew", "gfxInUse,gfxSpare")]
        [InlineData(DeviceOperationType.Uninstallation, false, "", "", "gfxInUse,gfxSpare")]
        [InlineData(DeviceOperationType.Uninstallation, false, "--nouninstall", "", "gfxInUse")]
        [InlineData(DeviceOperationType.Update, false, "", "audNew", "audSpare", DeviceSetupClassType.Media)]
        [InlineData(DeviceOperationType.Uninstallation, false, "--nouninstall", "", "audInUse", DeviceSetupClassType.Media)]
        public async Task PreOperations_SelectTheDriversToInstallAndToUninstall(DeviceOperationType operation, bool legacyInUse, string switches,
            string toInstall, string toUninstall, DeviceSetupClassType deviceType = DeviceSetupClassType.Display)
        {
            var args = ContainerConfig.Container.Resolve<IArgsParserService>();
            // The switches are split at spaces, so an empty string gives no arguments, and they
            // are parsed before the selector runs.
            args.RawArgs = switches.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            args.ParseResult();
            // Index 0 is the new package, index 1 the one the device uses and index 2 another
            // driver store package; the audio INFs follow the same layout.
            var gfx = new[] { "gfxNew", "gfxInUse", "gfxSpare" }.Select(n => Inf<DisplayInfFile>(n, "31.0", ThisSystem, Gpu)).ToArray();
            gfx[0].IsGfxDriver = true;
            gfx[0].DesignType = gfx[1].DesignType = legacyInUse ? InfFileDesignType.Dc : InfFileDesignType.Dch;
            var aud = new[] { "audNew", "audInUse", "audSpare" }.Select(n => Inf<MediaInfFile>(n, "10.0", ThisSystem, Audio)).ToArray();
            Array.ForEach(aud, a => a.IsIntelAudioDriver = true);
            var gpu = GpuDevice("gpu", gfx[1].InfFilePath);
            var audio = new MediaDevice { DisplayName = "audio", HardwareIds = Ids(Audio), DriverStoreLocationPath = aud[1].InfFilePath };
            // Sources is registered as the device, driver store and installer collectors. It holds
            // both devices, the two new packages as the installer's drivers, and the in-use and
            // spare packages as driver store content.
            var sources = new Sources(new IDevice[] { gpu, audio }, new IInfFile[] { gfx[0], aud[0] }, new IInfFile[] { gfx[1], gfx[2], aud[1], aud[2] });
            using var scope = ContainerConfig.Container.BeginLifetimeScope(b =>
                b.RegisterInstance(sources).As<IDevicesCollector, IDriverStoreDriverCollector, IInstallerDriverCollector>());
            // Both device bundles go to the selector with the row's device type; each bundle pairs
            // the in-use INF, the device and the new INF.
            var devices = scope.Resolve<IBehaviourDeviceSelector>().GetProperDeviceBundles(
                new List<DeviceDataBundle> { new(gfx[1], gpu, gfx[0]), new(aud[1], audio, aud[0]) }, deviceType);
            var bundle = new BehaviourDataBundle(devices, new OperationTypeBundle(operation, deviceType));

            await scope.Resolve<IGeneralPreOpsExecutor>().ExecuteAsync(bundle);

            Assert.Equal(toInstall, Names(bundle.DriversToInstall));
            Assert.Equal(toUninstall, Names(bundle.DriversToUninstall));
        }

        [Theory]
        [InlineData(new[] { "Success/NoReboot", "Success/FinalReboot" }, "Success/FinalReboot/")]
        [InlineData(new[] { "Success/NoReboot", "FailureButContinue/NoReboot" }, "FailureButContinue/NoReboot/")]
        [InlineData(new[] { "Success/FinalReboot", "FatalFailure/NoReboot/5", "FailureButContinue/NoReboot" }, "FatalFailure/FinalReboot/5")]
        [InlineData(new string[0], "FatalFailure/NoReboot/")]
        public void FinalResult_TakesTheWorstResultTheStrongestRebootAndTheDriverErrorCode(string[] results, string expected)
        {
            // Each string is result/reboot, and a third part makes a driver result carrying that
            // error code. The third row expects the worst result FatalFailure, the strongest
            // reboot FinalReboot and the driver code 5 together. An empty list yields FatalFailure
            // with NoReboot.
            var operationResults = results.Select(r => r.Split('/')).Select(r => r.Length == 3
                ? ResultHelpers.GetDriverResult(Enum.Parse<OperationResult>(r[0]), Enum.Parse<RebootType>(r[1]), int.Parse(r[2]))
                : ResultHelpers.GetGeneralResult(Enum.Parse<OperationResult>(r[0]), Enum.Parse<RebootType>(r[1]))).ToList();

            var final = ContainerConfig.Container.Resolve<IFinalResultGetter>().GetInstallerProcessResult(operationResults);

            // The code slot stays empty unless the final result is a DriverResult.
            Assert.Equal(expected, $"{final.OperationResult}/{final.Reboot}/{(final as DriverResult)?.WinApiReturnCode}");
        }

        [Theory]
        [InlineData(OperationResult.FatalFailure, 3)]
        [InlineData(OperationResult.FailureButContinue, 7)]
        public async Task PostOperations_AfterAFatalFailure_OnlyStoreTheFinalMarkers(OperationResult mainResult, int resultsAfter)
        {
            // This is an Update of display devices with no devices and an empty install list.
            var bundle = new BehaviourDataBundle(new List<DeviceDataBundle>(), new OperationTypeBundle(DeviceOperationType.Update, DeviceSetupClassType.Display))
            {
                DriversToInstall = new List<DriverDataBundle>()
            };
            // The single earlier result decides the path: after FatalFailure two more results are
            // expected, 3 in all, and after FailureButContinue six more, 7 in all.
            bundle.OperationResults.Add(ResultHelpers.GetGeneralResult(mainResult, RebootType.NoReboot));
            var informer = ContainerConfig.Container.Resolve<IInstallationStatusInformer>();
            var recorder = new InstallationStatusInformerTests.StatusRecorder();
            informer.RegisterObserver(recorder);

            await ContainerConfig.Container.Resolve<IGraphicsPostOpsExecutor>().ExecuteAsync(bundle);
            // The recorder is removed before asserting, so it is not left registered on the
            // informer from the shared container.
            informer.UnregisterObserver(recorder);

            Assert.Equal(resultsAfter, bundle.OperationResults.Count);
            // The first status sent must be the finalizing message from the language resources.
            Assert.Equal(Lang.InstallationStatus_FinalizingDriverMessage, recorder.Texts.First());
        }

        /// <summary>
        /// Child scope whose IDriverStoreLocator is TempDriverStore; disposing the scope drops this
        /// registration.
        /// </summary>
        private static ILifetimeScope WithTempDriverStore() =>
            ContainerConfig.Container.BeginLifetimeScope(b => b.RegisterType<TempDriverStore>().As<IDriverStoreLocator>());

        /// <summary>
        /// File names without extension, sorted and comma-joined, so no drivers give an empty
        /// string, matching the blank InlineData columns.
        /// </summary>
        private static string Names(IEnumerable<DriverDataBundle> drivers) =>
            string.Join(",", drivers.Select(d => Path.GetFileNameWithoutExtension(d.InfFile.InfFilePath)).Order());

        /// <summary>
        /// A driver store without CUI packages: the temp folder stands in for the Windows one, which is not here.
        /// </summary>
        private sealed class TempDriverStore : DriverStoreLocator
        {
            public override DirectoryInfo LocateDriverStoreDirectory() => new(Path.GetTempPath());
        }

        /// <summary>
        /// A plan of the given operations, in the given order.
        /// </summary>
        private sealed class Plan : IOperationsDefinition
        {
            private readonly IList<DriverOperation> _operations;

            public Plan(IList<DriverOperation> operations) => _operations = operations;

            public DriverOperationType DriverOperationType => DriverOperationType.Installation;

            /// <summary>
            /// The driver data is ignored and the list is returned as given, so the executor gets
            /// exactly the operations, in the order, that the test built.
            /// </summary>
            public IEnumerable<DriverOperation> GetOrderedOperations(ICollection<DriverDataBundle> driverData) => _operations;
        }
    }
}
