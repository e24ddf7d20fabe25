/*
 * Builds the ordered list of driver operations that uninstall a graphics display driver package.
 * GetOrderedOperations stores the driver bundles and always queues an INF uninstall. When any
 * driver is in use, it also runs the Add* methods in parallel; they queue process, service, file,
 * folder and registry removals into one shared ConcurrentBag. Legacy INF files get extra process
 * stops and media-transform key deletions on top. This definer's operations are sorted by
 * UninstallationExecutionOrder, and reverse operations from the install definer's list are
 * appended after them, highest ExecutionOrder first; any exception is logged and yields an empty
 * list.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Services.ResourcesManagers.Helpers.TemporaryFolderManager;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Core.Utilities.Logging;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.ConditionTypes;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Helpers.Registry.Key;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationGroups;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.Driver;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.FileSystem.File;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.FileSystem.Folder;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.Process;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.Registry;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.Services;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.OperationVariableCollector;
using Key = Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Helpers.Registry.Key;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DisplayDevicesDefinition
{
    /// <summary>
    /// Implements both the graphics-specific uninstall interface and the generic operations
    /// definition; per-call state lives in _driverData and _operations, and each call to
    /// GetOrderedOperations rebuilds it.
    /// </summary>
    public class GfxUninstallOperationDefiner : IGfxUninstallOperationDefiner, IOperationsDefinition
    {
        /// <summary>
        /// File name used both to stop the running process on the legacy path and to delete the
        /// file from the CUI driver directory.
        /// </summary>
        private const string IgfxServiceFile = "igfxsrvc.exe";
        /// <summary>
        /// Points at the RunOnce key under the local machine hive; the Persistence, HotKeysCmds and
        /// IgfxTray values are deleted from it through the 32-bit or 64-bit view, matching the
        /// system architecture.
        /// </summary>
        private const string CurrentVersionRunKey = @"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce";

        private readonly ICuiDriverDirectoryCollector _cuiDriverDirectoryCollector;
        private readonly ISystemVariableCollector _systemVariableCollector;
        private readonly IInstallerVariableCollector _installerVariableCollector;
        /// <summary>
        /// Supplies the install-time operation list whose reverse operations are appended after
        /// this definer's own ones.
        /// </summary>
        private readonly IGfxInstallOperationDefiner _gfxInstallOperationDefiner;
        /// <summary>
        /// Passed to every file and folder delete operation built here.
        /// </summary>
        private readonly ITempFolderManager _tempFolderManager;

        /// <summary>
        /// Every Add* method writes here through AddUninstallOperation. A ConcurrentBag is needed
        /// because Setup runs those methods at the same time through Parallel.Invoke. Its
        /// enumeration order carries no meaning, so the final order comes only from the sort in
        /// GetOrderedOperations.
        /// </summary>
        private readonly ConcurrentBag<DriverOperation> _operations = new ConcurrentBag<DriverOperation>();

        /// <summary>
        /// Group tags assigned as RelatedGroup; one instance of each is shared by every operation
        /// of that group within this definer.
        /// </summary>
        private readonly Gfx _gfx = new();
        /// <summary>
        /// Iccs and NotUwd are created in the constructor because they need the installer directory
        /// path.
        /// </summary>
        private readonly Iccs _groupIccs;
        private readonly NotUwd _groupNotUwd;
        private readonly Uwd _groupUwd = new Uwd();

        /// <summary>
        /// Bundles of the current GetOrderedOperations call, read by GraphicsDriverDataBundles,
        /// FirstInfFromBaseList and Setup, so it must be set before Setup runs.
        /// </summary>
        private ICollection<DriverDataBundle> _driverData;

        public GfxUninstallOperationDefiner(
            ICuiDriverDirectoryCollector cuiDriverDirectoryCollector,
            ISystemVariableCollector systemVariableCollector,
            IInstallerVariableCollector installerVariableCollector,
            IGfxInstallOperationDefiner gfxInstallOperationDefiner,
            ITempFolderManager tempFolderManager)
        {
            // Each dependency is checked here, so a missing one fails at construction instead of
            // later inside the try block, where the error would only be logged.
            _cuiDriverDirectoryCollector = cuiDriverDirectoryCollector ?? throw new ArgumentNullException(nameof(cuiDriverDirectoryCollector));
            _systemVariableCollector = systemVariableCollector ?? throw new ArgumentNullException(nameof(systemVariableCollector));
            _installerVariableCollector = installerVariableCollector ?? throw new ArgumentNullException(nameof(installerVariableCollector));
            _gfxInstallOperationDefiner = gfxInstallOperationDefiner ?? throw new ArgumentNullException(nameof(gfxInstallOperationDefiner));
            _tempFolderManager = tempFolderManager ?? throw new ArgumentNullException(nameof(tempFolderManager));

            // The installer directory path string is read once here; a later change in the
            // collector does not reach these two groups.
            _groupIccs = new Iccs(_installerVariableCollector.InstallerDirectoryPath);
            _groupNotUwd = new NotUwd(_installerVariableCollector.InstallerDirectoryPath);
        }

        public DriverOperationType DriverOperationType => DriverOperationType.Uninstallation;

        /// <summary>
        /// A null collection, a bundle that is not a DisplayInfFile, or no bundle with
        /// IsIntelManufacturer set all throw inside the try. In each case the caller gets an empty
        /// list and the exception is logged instead of propagating.
        /// </summary>
        public IEnumerable<DriverOperation> GetOrderedOperations(ICollection<DriverDataBundle> driverData)
        {
            try
            {
                // Rejects the whole batch if even one bundle has another INF type; an empty
                // collection passes this check but then fails in FirstInfFromBaseList.
                if (driverData.Any(d => d.InfFile is not DisplayInfFile))
                    throw new InvalidOperationException("Some of drivers are not type of \"DisplayInfFile\". Definition = \"GfxUninstallOperationDefiner\".");

                // This is kept in a field because the Add* methods and the properties below read
                // it. _operations is cleared so that a second call on the same instance returns
                // only its own operations.
                _driverData = driverData;
                _operations.Clear();

                // The legacy flag comes only from the first matching display INF; the other
                // bundles do not decide whether the legacy-only operations are added.
                Setup(FirstInfFromBaseList.IsLegacyInfFile());

                // Only UninstallationExecutionOrder drives this sort, so the ExecutionOrder values
                // set on some operations here play no part in it. LINQ OrderBy is stable, but the
                // bag enumerates in no fixed order, so operations sharing a value, such as those
                // at 2 or at 12000, have no guaranteed order among themselves.
                var result = _operations
                  .OrderBy(operation => operation.UninstallationExecutionOrder).ToList();
                // The install list is sorted from highest to lowest ExecutionOrder so that what
                // was installed last is undone first. For example, install steps at 500, 300 and
                // 100 give reverse operations for 500, then 300, then 100. Only operations
                // implementing IReversibleOperationOnUninstall and not setting
                // DisallowToRunAsReverse contribute, and each may expand into several reverse
                // operations through SelectMany.
                result
                  .AddRange(
                    _gfxInstallOperationDefiner.GetOrderedOperations(_driverData).AsParallel().AsOrdered().OrderByDescending(operation => operation.ExecutionOrder).OfType<IReversibleOperationOnUninstall>()
                      .Where(IsAllowedOperationOnUninstall)
                      .SelectMany(operation => operation.GetReverseOperations()).ToList());
                return result;
            }
            catch (Exception e)
            {
                // Any exception from validation, Setup or the install definer ends here and is
                // only logged.
                Logger.Exception(e, "Something went wrong while getting gfx install operations.");
            }

            // Reached only after an exception; a call that completes returns from inside the try.
            return new List<DriverOperation>();
        }

        /// <summary>
        /// Throws when no bundle passes the GraphicsDriverDataBundles filter, and
        /// GetOrderedOperations catches it. Since that filter already requires DisplayInfFile, the
        /// cast cannot yield null for a matched bundle.
        /// </summary>
        private DisplayInfFile FirstInfFromBaseList =>
            (GraphicsDriverDataBundles.FirstOrDefault(d => d.InfFile is DisplayInfFile)?.InfFile as DisplayInfFile) ??
            throw new InvalidOperationException("There is no DisplayInfFile in GraphicsDriverDataBundles.");

        /// <summary>
        /// Re-evaluated on every access, so it always reflects the current _driverData; only
        /// display INF bundles with IsIntelManufacturer set are included.
        /// </summary>
        private IEnumerable<DriverDataBundle> GraphicsDriverDataBundles
        {
            get { return _driverData.Where(d => d.InfFile is DisplayInfFile dInfFile && dInfFile.IsIntelManufacturer); }
        }

        /// <summary>
        /// Prefers the DCH directory and falls back to the other; when both are null, callers skip
        /// the file operations that need it. Each read asks the collector again.
        /// </summary>
        private string CuiDriverDirectoryPath => _cuiDriverDirectoryCollector.CuiDchDriverDirectoryPath ?? _cuiDriverDirectoryCollector.CuiDcDriverDirectoryPath;

        /// <summary>
        /// Keeps an install operation out of the reversal when it sets DisallowToRunAsReverse.
        /// </summary>
        private static bool IsAllowedOperationOnUninstall(IReversibleOperationOnUninstall operation) => !operation.DisallowToRunAsReverse;

        /// <summary>
        /// The triple braces emit literal braces around the name, so a key name of abc gives
        /// SOFTWARE\Classes\CLSID\{abc}, while the two transform paths use the bare name.
        /// </summary>
        private static IEnumerable<string> GetMftPluginCommonKeyPaths(string keyName) => new[]
        {
            $@"SOFTWARE\Classes\CLSID\{{{keyName}}}",
            $@"SOFTWARE\Classes\MediaFoundation\Transforms\{keyName}",
            $@"SOFTWARE\Classes\MediaFoundation\Transforms\Categories\{keyName}"
        };

        /// <summary>
        /// The same three locations under both Wow6432Node placements, Classes\Wow6432Node and
        /// Wow6432Node\Classes, give six paths per name.
        /// </summary>
        private static IEnumerable<string> GetMftPluginKeyPathsFor64BitSystemOnly(string keyName) => new[]
        {
            $@"SOFTWARE\Classes\Wow6432Node\CLSID\{{{keyName}}}",
            $@"SOFTWARE\Classes\Wow6432Node\MediaFoundation\Transforms\{keyName}",
            $@"SOFTWARE\Classes\Wow6432Node\MediaFoundation\Transforms\Categories\{keyName}",
            $@"SOFTWARE\Wow6432Node\Classes\CLSID\{{{keyName}}}",
            $@"SOFTWARE\Wow6432Node\Classes\MediaFoundation\Transforms\{keyName}",
            $@"SOFTWARE\Wow6432Node\Classes\MediaFoundation\Transforms\Categories\{keyName}"
        };

        /// <summary>
        /// Order matters only between the three phases; within the parallel phase the methods may
        /// add in any order because the result is sorted afterwards.
        /// </summary>
        private void Setup(bool addOptionalOperationsForLegacyDrivers)
        {
            // Added before the in-use check, so the INF uninstall is queued even when no driver is
            // in use.
            AddGfxInfOperations();

            // Returns when no bundle is in use; the cleanup below is added only if at least one
            // is.
            if (_driverData.All(d => !d.IsDriverInUse))
                return;

            // These methods run concurrently and share only the thread-safe bag and fields that
            // are read, so a new method placed here must not write to any other field.
            Parallel.Invoke(
                AddSetupFilesOperations,
                AddAudioFixKeyOperations,
                AddIccsOperations,
                AddVulkanRtOperations,
                AddActionsRunOnUninstall,
                AddCphsRemovalOperations,
                AddIntelCpHdcpServiceOperations,
                AddCpResourcesRemovalOperations,
                AddRemovalForUwdMsdkOclKeysOperations);

            // Legacy-only operations are added after the parallel phase, on the calling thread.
            if (!addOptionalOperationsForLegacyDrivers)
                return;

            AddOptionalActionsRunOnUninstallForLegacyDriver();
            AddOptionalRemovalForUwdMsdkOclKeysOperationsForLegacyDriver();
        }

        private void AddSetupFilesOperations()
        {
            // Recursive delete of the graphics setup folder under Program Files.
            var intelSetupFolderPath = Path.Combine(_systemVariableCollector.ProgramFilesDirectory, @"Intel\Intel(R) Graphics Media Accelerator Driver");
            AddUninstallOperation(new DeleteFolderOperation(_tempFolderManager, intelSetupFolderPath, true) { ExecutionOrder = 12100, RelatedGroup = _gfx });

            // The same HDMI uninstall key is removed through the 32-bit view on 32-bit systems and
            // through the 64-bit view on 64-bit systems. Both carry ExecutionOrder 121, and the
            // architecture conditions make only one of them apply.
            var registryKey = new HKeyLocalMachineKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\HDMI", Key.RegistryKey.RegistryView.Registry32Bit);
            AddUninstallOperation(new DeleteRegistrySubKeyOperation(registryKey, true) { OperationOwnConditions = { OperatingSystemArchitectureCondition.Is32BitSystem() }, ExecutionOrder = 121, RelatedGroup = _gfx });

            registryKey = new HKeyLocalMachineKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall\HDMI", Key.RegistryKey.RegistryView.Registry64Bit);
            AddUninstallOperation(new DeleteRegistrySubKeyOperation(registryKey, true) { OperationOwnConditions = { OperatingSystemArchitectureCondition.Is64BitSystem() }, ExecutionOrder = 121, RelatedGroup = _gfx });

            // The IGDI key is removed through the 32-bit view with no architecture condition.
            registryKey = new HKeyLocalMachineKey(@"SOFTWARE\Intel\IGDI", Key.RegistryKey.RegistryView.Registry32Bit);
            AddUninstallOperation(new DeleteRegistrySubKeyOperation(registryKey, true) { ExecutionOrder = 122, RelatedGroup = _gfx });
        }

        private void AddAudioFixKeyOperations()
        {
            // The 64-bit view copy is removed only on 64-bit systems, while the 32-bit view copy
            // below has no condition; both set IgnoreErrors.
            Key.HKeyLocalMachineKey audioFixKey = new Key.HKeyLocalMachineKey(@"SOFTWARE\Intel\GFX\Internal\AudioFix", Key.RegistryKey.RegistryView.Registry64Bit);
            AddUninstallOperation(new DeleteRegistrySubKeyOperation(audioFixKey, true) { ExecutionOrder = 7000, OperationOwnConditions = { OperatingSystemArchitectureCondition.Is64BitSystem() }, IgnoreErrors = true });

            audioFixKey = new Key.HKeyLocalMachineKey(@"SOFTWARE\Intel\GFX\Internal\AudioFix", Key.RegistryKey.RegistryView.Registry32Bit);
            AddUninstallOperation(new DeleteRegistrySubKeyOperation(audioFixKey, true) { ExecutionOrder = 7000, IgnoreErrors = true });
        }

        private void AddGfxInfOperations()
        {
            // One operation uninstalls all graphics bundles together. Order 1 places it after
            // negative-order steps such as process stops and the Vulkan runtime uninstaller, and
            // before file cleanup at 2 and above.
            AddUninstallOperation(new UninstallInfOperation(GraphicsDriverDataBundles.ToList(), _gfx) { UninstallationExecutionOrder = 1 });
        }

        private void AddIccsOperations()
        {
            // Runs the installer executable, by its own name, from the uninstall folder of the
            // Iccs program under Program Files.
            var path = Path.Combine(_systemVariableCollector.ProgramFilesDirectory, @"Intel\Intel(R) Integrated Clock Controller Service\uninstall", _installerVariableCollector.InstallerExeName);
            // Runs hidden with /s /uninstall and waits for the process to close, so later steps do
            // not overlap it.
            AddUninstallOperation(new RunProcessOperation(path)
            {
                CommandLineArguments = "/s /uninstall",
                WaitOnProcessClose = true,
                HideProcess = true,
                IgnoreErrors = true,
                ExecutionOrder = 471,
                RelatedGroup = _groupIccs
            });
        }

        private void AddVulkanRtOperations()
        {
            // The runtime uninstaller kept in the installed driver's uninstall folder; order -10
            // runs it before the INF uninstall at 1.
            var operation = new RunProcessOperation(Path.Combine(_installerVariableCollector.InstalledDriverDirectoryPath, @"uninstall\UninstallVulkanRT.exe"))
            {
                CommandLineArguments = "/S",
                WaitOnProcessClose = true,
                IgnoreErrors = true,
                UninstallationExecutionOrder = -10,
                RelatedGroup = _groupNotUwd
            };
            AddUninstallOperation(operation);
        }

        private void AddActionsRunOnUninstall()
        {
            // The service file is deleted only when a CUI driver directory is known; order 2 puts
            // it right after the INF uninstall.
            if (CuiDriverDirectoryPath != null)
            {
                var igfxServiceFilePath = Path.Combine(CuiDriverDirectoryPath, IgfxServiceFile);
                AddUninstallOperation(new DeleteFileOperation(_tempFolderManager, igfxServiceFilePath) { UninstallationExecutionOrder = 2, RelatedGroup = _gfx });
            }

            // Persistence is removed from RunOnce through the 32-bit view on 32-bit systems here,
            // and through the 64-bit view on 64-bit systems further down.
            var currentVersionRunKey = new Key.HKeyLocalMachineKey(CurrentVersionRunKey, Key.RegistryKey.RegistryView.Registry32Bit);
            AddUninstallOperation(new DeleteRegistryEntryOperation(currentVersionRunKey, "Persistence") { RelatedGroup = _gfx, OperationOwnConditions = { OperatingSystemArchitectureCondition.Is32BitSystem() } });
            AddUninstallOperation(new DeleteRegistryEntryOperation(currentVersionRunKey, "Persistence") { RelatedGroup = _gfx, OperationOwnConditions = { OperatingSystemArchitectureCondition.Is32BitSystem() } });

            // Device0 and Device1 under the ialm service use the default view and no architecture
            // condition; both run at 100.
            var ialmDev0Key = new Key.HKeyLocalMachineKey(@"System\CurrentControlSet\Services\ialm\Device0", Key.RegistryKey.RegistryView.Default);
            AddUninstallOperation(new DeleteRegistrySubKeyOperation(ialmDev0Key, true) { RelatedGroup = _gfx, UninstallationExecutionOrder = 100 });

            var ialmDev1Key = new Key.HKeyLocalMachineKey(@"System\CurrentControlSet\Services\ialm\Device1", Key.RegistryKey.RegistryView.Default);
            AddUninstallOperation(new DeleteRegistrySubKeyOperation(ialmDev1Key, true) { RelatedGroup = _gfx, UninstallationExecutionOrder = 100 });

            // Folder removal goes from the innermost outward: uninstall\x64 at 11010, uninstall at
            // 11020, Update Manager at 11030, then the driver directory itself at 11040.
            var uninstallPath = Path.Combine(_installerVariableCollector.InstalledDriverDirectoryPath, "uninstall");
            AddUninstallOperation(new DeleteFolderOperation(_tempFolderManager, uninstallPath, true) { RelatedGroup = _gfx, UninstallationExecutionOrder = 11020 });

            var updateManagerPath = Path.Combine(_installerVariableCollector.InstalledDriverDirectoryPath, @"Update Manager");
            AddUninstallOperation(new DeleteFolderOperation(_tempFolderManager, updateManagerPath, true) { RelatedGroup = _gfx, UninstallationExecutionOrder = 11030 });

            // This one passes false instead of true, so it deletes the folder only once it is
            // empty; at 11040 it runs after Update Manager is removed.
            AddUninstallOperation(new DeleteFolderOperation(_tempFolderManager, _installerVariableCollector.InstalledDriverDirectoryPath, false) { RelatedGroup = _gfx, UninstallationExecutionOrder = 11040 });

            // Added after the other folder steps here, but 11010 sorts it before its parent
            // uninstall folder at 11020; it applies only on 64-bit systems.
            var x64Path = Path.Combine(_installerVariableCollector.InstalledDriverDirectoryPath, @"uninstall\x64");
            AddUninstallOperation(new DeleteFolderOperation(_tempFolderManager, x64Path, true) { RelatedGroup = _gfx, UninstallationExecutionOrder = 11010, OperationOwnConditions = { OperatingSystemArchitectureCondition.Is64BitSystem() } });

            var persistence64Key = new Key.HKeyLocalMachineKey(CurrentVersionRunKey, Key.RegistryKey.RegistryView.Registry64Bit);
            AddUninstallOperation(new DeleteRegistryEntryOperation(persistence64Key, "Persistence") { RelatedGroup = _gfx, OperationOwnConditions = { OperatingSystemArchitectureCondition.Is64BitSystem() } });

            // Registry values at 12000 are removed after all the folder deletions.
            var displayDir64Key = new Key.HKeyLocalMachineKey(@"SOFTWARE\Intel\Display", Key.RegistryKey.RegistryView.Registry64Bit);
            AddUninstallOperation(new DeleteRegistryEntryOperation(displayDir64Key, "Persistence") { RelatedGroup = _gfx, UninstallationExecutionOrder = 12000, OperationOwnConditions = { OperatingSystemArchitectureCondition.Is64BitSystem() } });

            // Removes only the DCHUVen value of the igfx service key, through the 64-bit view, on
            // 64-bit systems.
            var igfxService64Key = new Key.HKeyLocalMachineKey(@"SYSTEM\currentcontrolset\services\igfx", Key.RegistryKey.RegistryView.Registry64Bit);
            AddUninstallOperation(new DeleteRegistryEntryOperation(igfxService64Key, "DCHUVen") { RelatedGroup = _gfx, UninstallationExecutionOrder = 12000, OperationOwnConditions = { OperatingSystemArchitectureCondition.Is64BitSystem() } });
        }

        /// <summary>
        /// Called only for legacy INF files, after the parallel phase.
        /// </summary>
        private void AddOptionalActionsRunOnUninstallForLegacyDriver()
        {
            // The process stops run from -13 to -8, one step apart, so they happen in this
            // sequence before the INF uninstall at 1; hkcmd.exe shares -10 with the Vulkan runtime
            // uninstaller.
            AddUninstallOperation(new StopProcessOperation("GfxUIEx.exe") { UninstallationExecutionOrder = -13, RelatedGroup = _gfx });
            AddUninstallOperation(new StopProcessOperation("igfxtray.exe") { UninstallationExecutionOrder = -12, RelatedGroup = _gfx });
            AddUninstallOperation(new StopProcessOperation(IgfxServiceFile) { UninstallationExecutionOrder = -11, RelatedGroup = _gfx });
            AddUninstallOperation(new StopProcessOperation("hkcmd.exe") { UninstallationExecutionOrder = -10, RelatedGroup = _gfx });
            AddUninstallOperation(new StopProcessOperation("igfxpers.exe") { UninstallationExecutionOrder = -9, RelatedGroup = _gfx });
            AddUninstallOperation(new StopProcessOperation("igfxext.exe") { UninstallationExecutionOrder = -8, RelatedGroup = _gfx });

            // Both steps need the CUI driver directory and are skipped without it.
            if (CuiDriverDirectoryPath != null)
            {
                var igfxServiceFilePath = Path.Combine(CuiDriverDirectoryPath, IgfxServiceFile);
                // Stops the process by its full path in the CUI directory at order 2, the same
                // order as the file deletes there.
                AddUninstallOperation(new StopProcessOperation(igfxServiceFilePath) { UninstallationExecutionOrder = 2, RelatedGroup = _gfx });

                var igfxTrayFilePath = Path.Combine(CuiDriverDirectoryPath, "igfxtray.exe");
                AddUninstallOperation(new DeleteFileOperation(_tempFolderManager, igfxTrayFilePath) { UninstallationExecutionOrder = 2, RelatedGroup = _gfx });
            }

            // HotKeysCmds and IgfxTray are removed from RunOnce through the view matching the
            // system architecture, as for Persistence.
            var persistence32Key = new Key.HKeyLocalMachineKey(CurrentVersionRunKey, Key.RegistryKey.RegistryView.Registry32Bit);
            AddUninstallOperation(new DeleteRegistryEntryOperation(persistence32Key, "HotKeysCmds") { RelatedGroup = _gfx, OperationOwnConditions = { OperatingSystemArchitectureCondition.Is32BitSystem() } });
            AddUninstallOperation(new DeleteRegistryEntryOperation(persistence32Key, "IgfxTray") { RelatedGroup = _gfx, OperationOwnConditions = { OperatingSystemArchitectureCondition.Is32BitSystem() } });

            var persistence64Key = new Key.HKeyLocalMachineKey(CurrentVersionRunKey, Key.RegistryKey.RegistryView.Registry64Bit);
            AddUninstallOperation(new DeleteRegistryEntryOperation(persistence64Key, "HotKeysCmds") { RelatedGroup = _gfx, OperationOwnConditions = { OperatingSystemArchitectureCondition.Is64BitSystem() } });
            AddUninstallOperation(new DeleteRegistryEntryOperation(persistence64Key, "IgfxTray") { RelatedGroup = _gfx, OperationOwnConditions = { OperatingSystemArchitectureCondition.Is64BitSystem() } });
        }

        /// <summary>
        /// Service cleanup runs stop, then remove, then delete binaries. CPHS stops at 20040 and
        /// cplspcon at 20041; they are removed at 20060 and 20061, and files go from 20080 on.
        /// Every step sets IgnoreErrors.
        /// </summary>
        private void AddCphsRemovalOperations()
        {
            AddUninstallOperation(new StopServiceOperation("CPHS") { IgnoreErrors = true, UninstallationExecutionOrder = 20040 });

            AddUninstallOperation(new RemoveServiceOperation("CPHS") { IgnoreErrors = true, UninstallationExecutionOrder = 20060 });

            // Binaries in the system directory; the 64-bit DLL is removed only on 64-bit systems,
            // while the 32-bit one has no condition.
            var binarySystem32Path = Path.Combine(_systemVariableCollector.SystemDirectoryPath, "IntelCpHeciSvc.exe");
            AddUninstallOperation(new DeleteFileOperation(_tempFolderManager, binarySystem32Path) { IgnoreErrors = true, UninstallationExecutionOrder = 20080 });

            binarySystem32Path = Path.Combine(_systemVariableCollector.SystemDirectoryPath, "iglhcp32.dll");
            AddUninstallOperation(new DeleteFileOperation(_tempFolderManager, binarySystem32Path) { IgnoreErrors = true, UninstallationExecutionOrder = 20100 });

            binarySystem32Path = Path.Combine(_systemVariableCollector.SystemDirectoryPath, "iglhcp64.dll");
            AddUninstallOperation(new DeleteFileOperation(_tempFolderManager, binarySystem32Path) { IgnoreErrors = true, UninstallationExecutionOrder = 20100, OperationOwnConditions = { OperatingSystemArchitectureCondition.Is64BitSystem() } });

            AddUninstallOperation(new StopServiceOperation("cplspcon") { IgnoreErrors = true, UninstallationExecutionOrder = 20041 });

            AddUninstallOperation(new RemoveServiceOperation("cplspcon") { IgnoreErrors = true, UninstallationExecutionOrder = 20061 });
        }

        private void AddIntelCpHdcpServiceOperations()
        {
            // Skipped when no CUI directory is known; at 20081 the HDCP service file follows the
            // CPHS binary at 20080.
            if (CuiDriverDirectoryPath != null)
            {
                var hdcpServicePath = Path.Combine(CuiDriverDirectoryPath, "IntelCpHDCPSvc.exe");
                AddUninstallOperation(new DeleteFileOperation(_tempFolderManager, hdcpServicePath) { IgnoreErrors = true, UninstallationExecutionOrder = 20081 });
            }
        }

        private void AddCpResourcesRemovalOperations()
        {
            // At 30081 this is the highest UninstallationExecutionOrder set in this definer, so it
            // is its last own step.
            if (CuiDriverDirectoryPath != null)
            {
                var resourcesPath = Path.Combine(CuiDriverDirectoryPath, "cp_resources.bin");
                AddUninstallOperation(new DeleteFileOperation(_tempFolderManager, resourcesPath) { IgnoreErrors = true, UninstallationExecutionOrder = 30081 });
            }
        }

        /// <summary>
        /// Deletes the OpenCL vendors and media SDK dispatch keys, each at its direct path and
        /// under Wow6432Node. All go through the 64-bit view and apply only on 64-bit systems. They
        /// set ExecutionOrder -13 rather than UninstallationExecutionOrder and are tagged with the
        /// Uwd group.
        /// </summary>
        private void AddRemovalForUwdMsdkOclKeysOperations()
        {
            Key.RegistryKey openClVendorsKey = new Key.HKeyLocalMachineKey(@"SOFTWARE\Wow6432Node\Khronos\OpenCL\Vendors", Key.RegistryKey.RegistryView.Registry64Bit);
            AddUninstallOperation(new DeleteRegistrySubKeyOperation(openClVendorsKey, true) { ExecutionOrder = -13, RelatedGroup = _groupUwd, IgnoreErrors = true, OperationOwnConditions = { OperatingSystemArchitectureCondition.Is64BitSystem() } });

            openClVendorsKey = new Key.HKeyLocalMachineKey(@"SOFTWARE\Khronos\OpenCL\Vendors", Key.RegistryKey.RegistryView.Registry64Bit);
            AddUninstallOperation(new DeleteRegistrySubKeyOperation(openClVendorsKey, true) { ExecutionOrder = -13, RelatedGroup = _groupUwd, IgnoreErrors = true, OperationOwnConditions = { OperatingSystemArchitectureCondition.Is64BitSystem() } });

            var mediaSdkDispatchKey = new Key.HKeyLocalMachineKey(@"SOFTWARE\Intel\MediaSDK\Dispatch", Key.RegistryKey.RegistryView.Registry64Bit);
            AddUninstallOperation(new DeleteRegistrySubKeyOperation(mediaSdkDispatchKey, true) { ExecutionOrder = -13, RelatedGroup = _groupUwd, IgnoreErrors = true, OperationOwnConditions = { OperatingSystemArchitectureCondition.Is64BitSystem() } });

            mediaSdkDispatchKey = new Key.HKeyLocalMachineKey(@"SOFTWARE\Wow6432Node\Intel\MediaSDK\Dispatch", Key.RegistryKey.RegistryView.Registry64Bit);
            AddUninstallOperation(new DeleteRegistrySubKeyOperation(mediaSdkDispatchKey, true) { ExecutionOrder = -13, RelatedGroup = _groupUwd, IgnoreErrors = true, OperationOwnConditions = { OperatingSystemArchitectureCondition.Is64BitSystem() } });
        }

        /// <summary>
        /// Each of the fifteen key names expands into three common and six 64-bit-only paths, so
        /// this adds 135 delete operations.
        /// </summary>
        private void AddOptionalRemovalForUwdMsdkOclKeysOperationsForLegacyDriver()
        {
            foreach (var optionalKeyName in new[]
            {
                "45e5ce07-5ac7-4509-94e9-62db27cf8f96",
                "059a5bae-5d7a-4c5e-8f7a-bfd57d1d6aaa",
                "cd5ba7ff-9071-40e9-a462-8dc5152b1776",
                "ee69b504-1cbf-4ea6-8137-bb10f806b014",
                "07ab4bd2-1979-4fcd-a697-df9ad15b34fe",
                "0c69e30b-a112-4a86-b496-35120cd745d5",
                "2aa17cfa-6356-4a87-98bd-670b8aa6e613",
                "3f9a3a00-0a13-49b8-a1b3-069e1c1f5af0",
                "451e3cb7-2622-4ba5-8e1d-44b3c41d0924",
                "6d856398-834e-4a89-8ee5-071bb3f58be4",
                "36884b4b-41cd-4563-a2d7-15025a3bcaee",
                "4be8d3c0-0515-4a37-ad55-e4bae19af471",
                "bc10864d-2b34-408f-912a-102b1b867b6c",
                "00c69f81-0524-48c0-a353-4dd9d54f9a6e",
                "d186a626-77ca-4d80-942f-61e0a5111afe"
            })
            {
                AddDeleteOperationForMftPluginRegistryKey(optionalKeyName);
            }
        }

        /// <summary>
        /// Common paths use the default registry view on any system; the 64-bit-only paths use the
        /// 64-bit view and carry an Is64BitSystem condition.
        /// </summary>
        private void AddDeleteOperationForMftPluginRegistryKey(string keyName)
        {
            var commonKeys = GetMftPluginCommonKeyPaths(keyName)
                .Select(path => new Key.HKeyLocalMachineKey(path, Key.RegistryKey.RegistryView.Default));
            AddDeleteRegistryKeyOperationsForMftPlugin(commonKeys);

            var keysFor64BitSystemOnly = GetMftPluginKeyPathsFor64BitSystemOnly(keyName)
                .Select(path => new Key.HKeyLocalMachineKey(path, Key.RegistryKey.RegistryView.Registry64Bit));
            AddDeleteRegistryKeyOperationsForMftPlugin(keysFor64BitSystemOnly, true);
        }

        /// <summary>
        /// Every key gets ExecutionOrder -13, the Uwd group and IgnoreErrors. The architecture
        /// condition is appended to the operation's own condition list only when requested.
        /// </summary>
        private void AddDeleteRegistryKeyOperationsForMftPlugin(IEnumerable<Key.RegistryKey> keys, bool operationOnlyFor64BitSystem = false)
        {
            foreach (var key in keys)
            {
                var operation = new DeleteRegistrySubKeyOperation(key, true) { ExecutionOrder = -13, RelatedGroup = _groupUwd, IgnoreErrors = true };

                if (operationOnlyFor64BitSystem)
                    operation.OperationOwnConditions.Add(OperatingSystemArchitectureCondition.Is64BitSystem());

                AddUninstallOperation(operation);
            }
        }

        /// <summary>
        /// The single point feeding the shared bag; ConcurrentBag.Add is thread-safe, so the
        /// parallel Add* methods can all call it.
        /// </summary>
        private void AddUninstallOperation(DriverOperation operation)
        {
            _operations.Add(operation);
        }
    }
}
