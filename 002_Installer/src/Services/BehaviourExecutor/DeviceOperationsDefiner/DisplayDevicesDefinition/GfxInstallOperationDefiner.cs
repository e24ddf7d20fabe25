/*
 * Builds the set of operations that install a display driver package: an INF install step,
 * registry writes and deletes, file copies, a cab extraction and helper processes.
 * GetOrderedOperations validates the bundles, stores them in _driverData and clears the shared
 * bag. Setup then adds the INF operation and, only when some driver is in use, runs eight adder
 * methods through Parallel.Invoke, each putting operations into the same concurrent bag via
 * AddInstallationOperation. Legacy-only operations are added after that parallel batch. The caller
 * gets the bag sorted by ExecutionOrder, lower first, and any failure while building yields an
 * empty list instead.
 */
using Installer.Core.Extensions;
using Installer.Core.Models;
using Installer.Core.Models.Enums;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Core.Utilities.Logging;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.ConditionTypes;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Helpers.Registry.Entry;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.Helpers.Registry.Key;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationGroups;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.Driver;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.FileSystem.File;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.Process;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DeviceOperationExecutor.OperationTypes.Registry;
using Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.OperationVariableCollector;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using ITempFolderManager = Installer.Core.Services.ResourcesManagers.Helpers.TemporaryFolderManager.ITempFolderManager;

namespace Installer.Services.BehaviourExecutor.DeviceOperationsDefiner.DisplayDevicesDefinition
{
    /// <summary>
    /// Each operation carries an ExecutionOrder, and some also carry conditions on app arguments,
    /// OS version or architecture, an IgnoreErrors flag and a RelatedGroup object taken from the
    /// fields below.
    /// </summary>
    public class GfxInstallOperationDefiner : IGfxInstallOperationDefiner, IOperationsDefinition
    {
        /// <summary>
        /// Concurrent because the adder methods run in parallel under Parallel.Invoke and all write
        /// here; a plain List does not support concurrent Add.
        /// </summary>
        private readonly ConcurrentBag<DriverOperation> _operations = new ConcurrentBag<DriverOperation>();
        private readonly ICuiDriverDirectoryCollector _cuiDriverDirectoryCollector;
        private readonly ISystemVariableCollector _systemVariableCollector;
        private readonly IInstallerVariableCollector _installerVariableCollector;
        private readonly ITempFolderManager _tempFolderManager;
        /// <summary>
        /// Built once per instance and shared by every operation that names it as RelatedGroup, so
        /// operations from separate GetOrderedOperations calls reference the same group object.
        /// </summary>
        private readonly CreateMupRegKey _groupCreateMupRegKey;
        private readonly Media _groupMedia;
        private readonly Iccs _groupIccs;
        private readonly NotUwd _groupNotUwd;
        /// <summary>
        /// _gfx is shared by the SystemDirectory entries, the legacy process and the RunOnce
        /// entries, while _gfxInstallationOnly goes only to the InstallInfOperation.
        /// </summary>
        private readonly Gfx _gfx = new Gfx();
        private readonly GfxInstallation _gfxInstallationOnly = new GfxInstallation();
        /// <summary>
        /// Set on every GetOrderedOperations call, and the properties below read it; each call
        /// clears _operations first, so a second call returns only its own operations.
        /// </summary>
        private ICollection<DriverDataBundle> _driverData;

        public GfxInstallOperationDefiner(
            ICuiDriverDirectoryCollector cuiDriverDirectoryCollector,
            ISystemVariableCollector systemVariableCollector,
            IInstallerVariableCollector installerVariableCollector,
            ITempFolderManager tempFolderManager)
        {
            // Each dependency is required; a null argument throws before any group is built.
            _cuiDriverDirectoryCollector = cuiDriverDirectoryCollector ?? throw new ArgumentNullException(nameof(cuiDriverDirectoryCollector));
            _systemVariableCollector = systemVariableCollector ?? throw new ArgumentNullException(nameof(systemVariableCollector));
            _installerVariableCollector = installerVariableCollector ?? throw new ArgumentNullException(nameof(installerVariableCollector));
            _tempFolderManager = tempFolderManager ?? throw new ArgumentNullException(nameof(tempFolderManager));

            // The groups receive the installer directory path as a string value read once, here at
            // construction.
            _groupCreateMupRegKey = new CreateMupRegKey(_installerVariableCollector.InstallerDirectoryPath);
            _groupMedia = new Media(_installerVariableCollector.InstallerDirectoryPath);
            _groupIccs = new Iccs(_installerVariableCollector.InstallerDirectoryPath);
            _groupNotUwd = new NotUwd(_installerVariableCollector.InstallerDirectoryPath);
        }

        /// <summary>
        /// Marks this definer as producing installation operations.
        /// </summary>
        public DriverOperationType DriverOperationType => DriverOperationType.Installation;

        public IEnumerable<DriverOperation> GetOrderedOperations(ICollection<DriverDataBundle> driverData)
        {
            try
            {
                // Every bundle must hold a DisplayInfFile; a single mismatch throws and is caught
                // below. An empty collection passes this check.
                if (driverData.Any(d => !(d.InfFile is DisplayInfFile)))
                {
                    throw new InvalidOperationException($"Some of drivers are not type of \"DisplayInfFile\". Definition = \"{nameof(GfxInstallOperationDefiner)}\".");
                }

                _driverData = driverData;
                _operations.Clear();
                // The legacy check runs before any operation is added, so a missing Intel display
                // INF throws before anything is added to the bag.
                Setup(FirstInfFromBaseList.IsLegacyInfFile());

                // OrderBy is deferred, so the sequence reads the bag when enumerated, not when
                // returned. Operations with equal ExecutionOrder keep bag enumeration order, which
                // ConcurrentBag does not tie to insertion order. Example: orders -100, -9, -5, -3,
                // -2 come out in that sequence.
                return _operations.OrderBy(operation => operation.ExecutionOrder);
            }
            catch (Exception exception)
            {
                // Also catches the AggregateException that Parallel.Invoke raises when an adder
                // throws. Example: an empty driverData passes the type check, then
                // FirstInfFromBaseList throws for lack of a display bundle, so the result is an
                // empty list.
                Logger.Exception(exception, $"Something went wrong while getting gfx install operations.");
            }

            return new List<DriverOperation>();
        }

        /// <summary>
        /// Prefers the DCH directory and falls back to the DC one; null only when both are null.
        /// </summary>
        private string CuiDriverDirectoryPath => _cuiDriverDirectoryCollector.CuiDchDriverDirectoryPath ?? _cuiDriverDirectoryCollector.CuiDcDriverDirectoryPath;

        /// <summary>
        /// Recomputed on every access from GraphicsDriverDataBundles; throws when no bundle has a
        /// display INF with the manufacturer flag set.
        /// </summary>
        private DisplayInfFile FirstInfFromBaseList => GraphicsDriverDataBundles.FirstOrDefault(d => d.InfFile is DisplayInfFile)?.InfFile as DisplayInfFile ?? throw new InvalidOperationException("There is no DisplayInfFile in GraphicsDriverDataBundles.");

        /// <summary>
        /// Keeps only bundles whose DisplayInfFile has IsIntelManufacturer set; evaluated lazily
        /// against _driverData on each use.
        /// </summary>
        private IEnumerable<DriverDataBundle> GraphicsDriverDataBundles => _driverData.Where(d => d.InfFile is DisplayInfFile c && c.IsIntelManufacturer);

        private void Setup(bool addOptionalOperationsForLegacyDrivers)
        {
            // Added unconditionally, so the INF install appears even when no driver is in use.
            AddGfxInfOperations();

            // All returns true for an empty sequence too. Example: two bundles with IsDriverInUse
            // false leave just the InstallInfOperation in the bag.
            if (_driverData.All(d => !d.IsDriverInUse))
            {
                return;
            }

            // Call order inside this batch does not matter, since output position depends only on
            // ExecutionOrder; exceptions from any adder are collected into one AggregateException.
            Parallel.Invoke(
                AddCvtReadinessCheckOperations,
                AddAudioFixKeyOperations,
                AddGfxInfRegKeyOperations,
                AddHdmiOperations,
                AddIccsOperations,
                AddIrdSdkOperations,
                AddTelemetryManifestOperations,
                AddVulkanRtOperations);

            // Runs on the calling thread once every parallel adder has returned.
            if (addOptionalOperationsForLegacyDrivers)
            {
                AddOptionalGfxInfOperationsForLegacyDriver();
            }
        }

        private void AddCvtReadinessCheckOperations()
        {
            // Version feeds the registry value below; a null here throws inside Parallel.Invoke
            // and ends in an empty result.
            if (FirstInfFromBaseList.Version == null)
            {
                throw new InvalidOperationException($"The specified INF file version is NULL. InfFilePath = \"{FirstInfFromBaseList.InfFilePath}\".");
            }

            // Written through the 64-bit registry view.
            RegistryKey key = new HKeyLocalMachineKey(@"SOFTWARE\Torritix\ManageableUpdatePackage\Intel", RegistryKey.RegistryView.Registry64Bit);

            foreach (RegistryEntry entry in new StringRegistryEntry[]
            {
                new StringRegistryEntry("GraphicsVersion", FirstInfFromBaseList.Version.ToString()),
                new StringRegistryEntry("DisplayName", "Graphics"),
            })
            {
                // -100 is the lowest install order set in this class, so these two entries sort
                // first.
                AddInstallationOperation(new CreateRegistryEntryOperation(key, entry)
                {
                    ExecutionOrder = -100,
                    RelatedGroup = _groupCreateMupRegKey
                });
            }
        }

        private void AddAudioFixKeyOperations()
        {
            // Same value object reused for the 32-bit view further down.
            RegistryKey key = new HKeyLocalMachineKey(@"SOFTWARE\Intel\GFX\Internal\AudioFix", RegistryKey.RegistryView.Registry64Bit);

            var entry = new DwordRegistryEntry("AudioSwitchUpgrade", 1);

            // Order -9 puts the value in place before the INF install at -3.
            AddInstallationOperation(new CreateRegistryEntryOperation(key, entry)
            {
                ExecutionOrder = -9,
                OperationOwnConditions =
                {
                    AppArgumentCondition.ArgumentDoesNotExist("nodrv"),
                    AppArgumentCondition.ArgumentDoesNotExist("nogfxdrv"),
                    OperatingSystemArchitectureCondition.Is64BitSystem()
                },
                IgnoreErrors = true
            });

            // Deletes the subkey at -2, so the value exists only across the INF install step (-9 <
            // -3 < -2). Skipped, like the create, when nodrv or nogfxdrv is passed.
            AddInstallationOperation(new DeleteRegistrySubKeyOperation(key, true)
            {
                ExecutionOrder = -2,
                OperationOwnConditions =
                {
                    AppArgumentCondition.ArgumentDoesNotExist("nodrv"),
                    AppArgumentCondition.ArgumentDoesNotExist("nogfxdrv"),
                    OperatingSystemArchitectureCondition.Is64BitSystem()
                },
                IgnoreErrors = true
            });

            // The 32-bit view pair has no architecture condition, so it applies on both 32-bit and
            // 64-bit systems.
            key = new HKeyLocalMachineKey(@"SOFTWARE\Intel\GFX\Internal\AudioFix", RegistryKey.RegistryView.Registry32Bit);

            AddInstallationOperation(new CreateRegistryEntryOperation(key, entry)
            {
                ExecutionOrder = -9,
                OperationOwnConditions =
                {
                    AppArgumentCondition.ArgumentDoesNotExist("nodrv"),
                    AppArgumentCondition.ArgumentDoesNotExist("nogfxdrv")
                },
                IgnoreErrors = true
            });

            AddInstallationOperation(new DeleteRegistrySubKeyOperation(key, true)
            {
                ExecutionOrder = -2,
                OperationOwnConditions =
                {
                    AppArgumentCondition.ArgumentDoesNotExist("nodrv"),
                    AppArgumentCondition.ArgumentDoesNotExist("nogfxdrv")
                },
                IgnoreErrors = true
            });
        }

        private void AddGfxInfOperations()
        {
            // ToList snapshots the filtered bundles at this point; -3 places the INF install after
            // the cab extraction at -5.
            AddInstallationOperation(new InstallInfOperation(GraphicsDriverDataBundles.ToList(), _gfxInstallationOnly)
            {
                ExecutionOrder = -3
            });
        }

        private void AddGfxInfRegKeyOperations()
        {
            // The same SystemDirectory value is written under each of these three keys, at order
            // 100, after the INF install.
            foreach (string path in new[]
            {
                @$"System\CurrentControlSet\Control\Windows",
                @$"System\CurrentControlSet\Services\ialm\Device0",
                @$"System\CurrentControlSet\Services\ialm\Device1"
            })
            {
                // Default view, unlike the explicit 64-bit view used elsewhere.
                RegistryKey key = new HKeyLocalMachineKey(path, RegistryKey.RegistryView.Default);

                RegistryEntry entry = new StringRegistryEntry("SystemDirectory", _systemVariableCollector.SystemDirectoryPath);

                AddInstallationOperation(new CreateRegistryEntryOperation(key, entry)
                {
                    ExecutionOrder = 100,
                    RelatedGroup = _gfx
                });
            }
        }

        private void AddOptionalGfxInfOperationsForLegacyDriver()
        {
            // When neither CUI directory path is set, the process step is skipped and only the
            // RunOnce entries are added.
            if (CuiDriverDirectoryPath != null)
            {
                string exe = Path.Combine(CuiDriverDirectoryPath, "GfxUIEx.exe");

                // Order -2 runs it right after the INF install at -3; hidden, waited on, and its
                // errors ignored.
                AddInstallationOperation(new RunProcessOperation(exe)
                {
                    WaitOnProcessClose = true,
                    HideProcess = true,
                    IgnoreErrors = true,
                    ExecutionOrder = -2,
                    RelatedGroup = _gfx
                });
            }

            // Default view, paired with the 32-bit system condition below.
            RegistryKey key = new HKeyLocalMachineKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce", RegistryKey.RegistryView.Default);
            var entry = new StringRegistryEntry("WinSat", "winsat dwm -xml results.xml");

            // Unlike most entries here, errors from this write are not ignored.
            AddInstallationOperation(new CreateRegistryEntryOperation(key, entry)
            {
                ExecutionOrder = 100,
                RelatedGroup = _gfx,
                IgnoreErrors = false,
                OperationOwnConditions =
                {
                    OperatingSystemVersionCondition.SystemVersionBetween(Constants.WindowsVista,Constants.Windows81),
                    AppArgumentCondition.ArgumentDoesNotExist("nowinsat"),
                    OperatingSystemArchitectureCondition.Is32BitSystem()
                }
            });
            // 64-bit view counterpart; the two architecture conditions are opposite, so at most
            // one of the two RunOnce entries applies on a given system.
            key = new HKeyLocalMachineKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\RunOnce", RegistryKey.RegistryView.Registry64Bit);

            AddInstallationOperation(new CreateRegistryEntryOperation(key, entry)
            {
                ExecutionOrder = 100,
                RelatedGroup = _gfx,
                IgnoreErrors = false,
                OperationOwnConditions =
                {
                    OperatingSystemVersionCondition.SystemVersionBetween(Constants.WindowsVista,Constants.Windows81),
                    AppArgumentCondition.ArgumentDoesNotExist("nowinsat"),
                    OperatingSystemArchitectureCondition.Is64BitSystem()
                }
            });
        }

        private void AddHdmiOperations()
        {
            // Source cab lives under the installer directory; it is extracted into the Media
            // folder of the Windows directory.
            string srcFilePath = Path.Combine(_installerVariableCollector.InstallerDirectoryPath, @"Media\Media.cab");
            string dstDirectoryPath = Path.Combine(_systemVariableCollector.WindowsDirectory, "Media");

            // -5 makes this the earliest step after the registry entries at -100 and -9; uninstall
            // ordering is set separately as 1002.
            AddInstallationOperation(new DecompressFileOperation(_tempFolderManager, srcFilePath, dstDirectoryPath)
            {
                IgnoreErrors = false,
                ExecutionOrder = -5,
                UninstallationExecutionOrder = 1002,
                RelatedGroup = _groupMedia
            });
        }

        private void AddIccsOperations()
        {
            string exe = Path.Combine(_installerVariableCollector.InstallerDirectoryPath, @"ICCS\SetupICCS.exe");

            // The log path is quoted so a path with spaces stays one argument; order 1061 runs it
            // late, and its errors are ignored.
            AddInstallationOperation(new RunProcessOperation(exe)
            {
                CommandLineArguments = $"/s /report \"{_installerVariableCollector.LogPath}\" /g {_installerVariableCollector.InstallerLanguageName}",
                WaitOnProcessClose = true,
                HideProcess = true,
                IgnoreErrors = true,
                ExecutionOrder = 1061,
                RelatedGroup = _groupIccs
            });
        }

        private void AddIrdSdkOperations()
        {
            string src = Path.Combine(_installerVariableCollector.InstallerDirectoryPath, @"IRDSDK\IRDSDK.dll");
            // Destination is under the installed driver directory; 1400 is the highest install
            // order set in this class, so it sorts after the other ordered steps.
            string dst = Path.Combine(_installerVariableCollector.InstalledDriverDirectoryPath, @"IRDSDK\IRDSDK.dll");

            AddInstallationOperation(new CopyFileOverwriteOperation(_tempFolderManager, src, dst)
            {
                IgnoreErrors = true,
                ExecutionOrder = 1400,
                UninstallationExecutionOrder = 1003
            });
        }

        private void AddTelemetryManifestOperations()
        {
            // The three copies share install order 1035 and uninstall order 130500, so their order
            // relative to each other is not fixed.
            string src = Path.Combine(_installerVariableCollector.InstallerDirectoryPath, @"Graphics\media_cp.man");
            string dst = Path.Combine(_systemVariableCollector.ProgramFilesDirectoryForCurrentOs, @"Intel\Media Resource\media_cp.man");

            AddInstallationOperation(new CopyFileOverwriteOperation(_tempFolderManager, src, dst)
            {
                IgnoreErrors = true,
                ExecutionOrder = 1035,
                UninstallationExecutionOrder = 130500
            });

            // Source and destination variables are reused for each file in turn.
            src = Path.Combine(_installerVariableCollector.InstallerDirectoryPath, @"Graphics\igd11dxva32.dll");
            dst = Path.Combine(_systemVariableCollector.ProgramFilesDirectoryForCurrentOs, @"Intel\Media Resource\igd11dxva32.dll");

            AddInstallationOperation(new CopyFileOverwriteOperation(_tempFolderManager, src, dst)
            {
                IgnoreErrors = true,
                ExecutionOrder = 1035,
                UninstallationExecutionOrder = 130500
            });

            src = Path.Combine(_installerVariableCollector.InstallerDirectoryPath, @"Graphics\igd11dxva64.dll");
            dst = Path.Combine(_systemVariableCollector.ProgramFilesDirectoryForCurrentOs, @"Intel\Media Resource\igd11dxva64.dll");

            AddInstallationOperation(new CopyFileOverwriteOperation(_tempFolderManager, src, dst)
            {
                IgnoreErrors = true,
                ExecutionOrder = 1035,
                UninstallationExecutionOrder = 130500
            });
        }

        private void AddVulkanRtOperations()
        {
            // No ExecutionOrder is set, so this operation keeps DriverOperation's default for it;
            // only UninstallationExecutionOrder is given, as -10.
            var operation = new RunProcessOperation(Path.Combine(_installerVariableCollector.InstalledDriverDirectoryPath, @"uninstall\UninstallVulkanRT.exe"))
            {
                CommandLineArguments = "/S",
                WaitOnProcessClose = true,
                IgnoreErrors = true,
                UninstallationExecutionOrder = -10,
                RelatedGroup = _groupNotUwd
            };

            AddInstallationOperation(operation);
        }

        private void AddInstallationOperation(DriverOperation operation)
        {
            // The single entry point into the bag for every adder; ConcurrentBag.Add supports
            // concurrent callers from Parallel.Invoke.
            _operations.Add(operation);
        }
    }
}
