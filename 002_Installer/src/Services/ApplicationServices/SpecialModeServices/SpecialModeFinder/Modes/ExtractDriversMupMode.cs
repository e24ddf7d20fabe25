/*
 * Copies the driver folders found next to the installer into a target path taken from the MUP-mode
 * switch, without UI. Each INF file's folder becomes a path relative to the installer directory,
 * placed under Production\Windows10-x64 inside the target. All destination folders are created
 * first, pairs that share a source folder are reduced to one, and each remaining folder is then
 * copied in turn. The first copy that fails ends the run with ERROR, and finding no drivers gives
 * DRIVER_FILE_NOT_FOUND.
 */
using Installer.Core.Models.Enums;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Services.Collectors.DriverCollector.InstallerDriverCollector;
using Installer.Core.Services.DirectoryCopier;
using Installer.Core.Services.Locators.InstallerLocator;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Core.Utilities.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes
{
    public sealed class ExtractDriversMupMode : IMode
    {
        private readonly IInstallerDriverCollector _installerDriverCollector;
        private readonly IInstallerLocator _installerLocator;
        private readonly IArgsParserService _argsParserService;
        private readonly IDirectoryCopier _directoryCopier;

        public ExtractDriversMupMode(IInstallerDriverCollector installerDriverCollector,
                                     IInstallerLocator installerLocator,
                                     IArgsParserService argsParserService,
                                     IDirectoryCopier directoryCopier
        )
        {
            _installerDriverCollector = installerDriverCollector;
            _installerLocator = installerLocator;
            _argsParserService = argsParserService;
            _directoryCopier = directoryCopier;
        }

        public bool MustBeExecuted
        {
            get
            {
                var mupMode = _argsParserService.ParsedSwitches.SpecialMupMode;
                // The value needs an '=' and an EXTRACTDRIVERS prefix in any letter case, so
                // extractdrivers=C:\Out qualifies while EXTRACTDRIVERS alone does not.
                return mupMode is not null && mupMode.Split('=').Length > 1 && mupMode.StartsWith("EXTRACTDRIVERS", StringComparison.OrdinalIgnoreCase);
            }
        }

        public bool NeedsUI => false;
        public bool AfterExecutionNeedsClosing => true;
        public string LogOnStartMessage => "ExtractDrivers mode has been started.";
        public string LogOnSuccessMessage => "ExtractDrivers mode has been successfully completed.";
        public string LogOnFailureMessage => "ExtractDrivers mode failed.";

        /// <summary>
        /// Only the text between the first and second '=' is used, with quotes removed:
        /// EXTRACTDRIVERS="C:\Out" gives C:\Out.
        /// </summary>
        private string? ExtractDriverPath => _argsParserService.ParsedSwitches.SpecialMupMode?.Split('=')[1].Replace("\"", string.Empty, StringComparison.Ordinal);

        public async Task<WinExitCodes> ExecuteModeAsync()
        {
            try
            {
                var installerDir = _installerLocator.LocateInstallerDirectory()?.FullName ?? string.Empty;
                var drivers = await _installerDriverCollector.InstallerInfFiles;
                // With no INF files, no folder is created and nothing is copied.
                if (drivers.Count == 0)
                {
                    Logger.Error($"No drivers found. Checked location = \"{installerDir ?? "NULL"}\".");
                    return WinExitCodes.DRIVER_FILE_NOT_FOUND;
                }

                var sourceAndDestinationDirectories = new List<(DirectoryInfo SourceDir, DirectoryInfo DestinationDir)>();
                foreach (var driver in drivers ?? new List<IInfFile>())
                {
                    var dir = new FileInfo(driver.InfFilePath).Directory;
                    // Example: installer directory C:\Inst and an INF in C:\Inst\Drivers\Gpu give
                    // Drivers\Gpu, so the destination is
                    // <target>\Production\Windows10-x64\Drivers\Gpu. The prefix is removed
                    // ignoring case, and the leading separator is trimmed so that Path.Combine
                    // appends the part instead of treating it as a rooted path that replaces the
                    // target.
                    var driverDirectory = dir?.FullName.Replace(installerDir, string.Empty, StringComparison.OrdinalIgnoreCase).TrimStart(Path.DirectorySeparatorChar) ?? string.Empty;
                    var destinationDir = Path.Combine(ExtractDriverPath ?? string.Empty,
                                                      @"Production",
                                                      "Windows10-x64",
                                                      driverDirectory);

                    // Destination folders are created for every INF before any copying starts,
                    // including repeats of the same source folder.
                    if (!Directory.Exists(destinationDir))
                    {
                        Directory.CreateDirectory(destinationDir);
                    }

                    var destinationDirInfo = new DirectoryInfo(destinationDir);

                    // An INF path with no parent folder still has its destination created, but it
                    // adds no copy pair.
                    if (dir is not null)
                    {
                        sourceAndDestinationDirectories.Add((dir, destinationDirInfo));
                    }
                }

                // Distinct with SourceDirectoryComparer keeps the first pair for each source
                // folder, so several INF files in one folder lead to a single copy of that folder.
                foreach (var (sourceDirectory, destinationDirectory) in sourceAndDestinationDirectories.Distinct(new SourceDirectoryComparer()).ToList())
                {
                    Logger.Message($"Copying files from \"{sourceDirectory.FullName ?? "NULL"}\" to \"{destinationDirectory.FullName ?? "NULL"}\".");
                    // Copies run in order; a false result stops at once and returns ERROR, and
                    // folders already copied stay in place.
                    if (!_directoryCopier.Copy(sourceDirectory, destinationDirectory, true))
                        return WinExitCodes.ERROR;
                }

                return WinExitCodes.SUCCESS;
            }
            catch (Exception exception)
            {
                // Exceptions, for example from creating a destination folder, are logged and end
                // in ERROR.
                Logger.Exception(exception, "Something went wrong while extracting drivers.");
            }

            return WinExitCodes.ERROR;
        }
    }

    /// <summary>
    /// Pairs count as equal when their source folders' full paths match ordinally, case included.
    /// The destination is ignored, which is enough here because it is derived from the source path.
    /// </summary>
    public class SourceDirectoryComparer : IEqualityComparer<(DirectoryInfo SourceDir, DirectoryInfo DestinationDir)>
    {
        public bool Equals((DirectoryInfo SourceDir, DirectoryInfo DestinationDir) x, (DirectoryInfo SourceDir, DirectoryInfo DestinationDir) y)
        {
            return x.SourceDir.FullName.Equals(y.SourceDir.FullName, StringComparison.Ordinal);
        }

        public int GetHashCode((DirectoryInfo SourceDir, DirectoryInfo DestinationDir) obj)
        {
            return obj.SourceDir.FullName.GetHashCode(StringComparison.Ordinal);
        }
    }
}
