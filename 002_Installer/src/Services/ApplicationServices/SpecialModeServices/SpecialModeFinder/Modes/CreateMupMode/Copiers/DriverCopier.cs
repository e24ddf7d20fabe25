/*
 * Finds the folder of the first installer .inf file that is a display driver accepted by the
 * graphics driver check, and copies that whole folder into a nested driver folder under the
 * destination. Any exception is logged and turns into false, including the one thrown when no .inf
 * file matches. A null folder or a false result from the directory copier also gives false.
 */
using Installer.Core;
using Installer.Core.Services.Collectors.DriverCollector.InstallerDriverCollector;
using Installer.Core.Services.DirectoryCopier;
using Installer.Core.Services.Readers.InfFilesReader.InfFileHelpers.IntelGfxDriverDefiner;
using Installer.Core.Services.Readers.InfFilesReader.InfFileModels;
using Installer.Core.Utilities.Logging;
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.CreateMupMode.Copiers
{
    /// <summary>
    /// Copies drivers in folder with installer.
    /// </summary>
    public class DriverCopier : ICopier
    {
        private readonly IInstallerDriverCollector _installerDriverCollector;
        private readonly IDirectoryCopier _directoryCopier;
        private readonly IIntelGfxDriverDefiner _intelGfxDriverDefiner;

        public DriverCopier(IInstallerDriverCollector installerDriverCollector, IDirectoryCopier directoryCopier, IIntelGfxDriverDefiner intelGfxDriverDefiner)
        {
            _installerDriverCollector = installerDriverCollector;
            _directoryCopier = directoryCopier;
            _intelGfxDriverDefiner = intelGfxDriverDefiner;
        }

        public async Task<bool> CopyAsync(string destinationDirectory)
        {
            try
            {
                Logger.Message($"Copying driver...");

                // First throws InvalidOperationException when no entry matches, and that exception
                // lands in the catch below. The parent folder of the matching .inf path becomes
                // the copy source.
                var driverDirectory = Path
                        .GetDirectoryName((await _installerDriverCollector.InstallerInfFiles)
                        .First(d => d is DisplayInfFile disp && _intelGfxDriverDefiner.IsIntelGfxDriver(disp))
                        .InfFilePath);

                // GetDirectoryName returns null for a root path, which skips the copy and ends in
                // false.
                if (driverDirectory != null)
                {
                    // The target joins the destination with two fixed subpaths, so the driver sits
                    // in a nested folder inside the package rather than at its top.
                    var destinationPath = Path.Combine(destinationDirectory, Installer.Core.Constants.MupPackageDriverSubDirectory, Installer.Core.Constants.DriverFolderSubPath);

                    Logger.Message($"Copying directory: \"{destinationPath}\".");

                    // The directory copier makes only the subfolders, so the destination is made here.
                    var result = _directoryCopier.Copy(new DirectoryInfo(driverDirectory), Directory.CreateDirectory(destinationPath), true);

                    if (result)
                    {
                        Logger.Message($"Copying driver has been completed.");

                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                Logger.Exception(e, $"Something went wrong while coping driver to temporary directory in CreateMup mode.");
            }

            Logger.Error($"Copying driver failed.");

            return false;
        }
    }
}
