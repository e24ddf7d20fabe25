using Installer.Core;
using Installer.Core.Models.Enums;
using Installer.Core.Services.CommandLineArgsParser;
using Installer.Core.Services.Locators.TemporaryDirectoryLocator;
using Installer.Core.Utilities.Logging;
using Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.CreateMupMode.Copiers;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;

namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.CreateMupMode
{
    /// <summary>
    /// Mode makes MUP package. Steps:
    /// - copy drivers into one folder
    /// - copy models.txt into the same folder
    /// - pack all into one zip package
    /// </summary>
    public class CreateMupMode : IMode
    {
        private readonly IEnumerable<ICopier> _copiers;
        private readonly IArgsParserService _argsParserService;
        private readonly ITemporaryDirectoryLocator _temporaryDirectoryLocator;

        public CreateMupMode(IEnumerable<ICopier> copiers, IArgsParserService argsParserService, ITemporaryDirectoryLocator temporaryDirectoryLocator)
        {
            _copiers = copiers;
            _argsParserService = argsParserService;
            _temporaryDirectoryLocator = temporaryDirectoryLocator;
        }

        /// <summary>
        /// Any non-null CreateMup switch value turns the mode on. The value is the full path of the
        /// zip file to create.
        /// </summary>
        public bool MustBeExecuted => _argsParserService.ParsedSwitches.CreateMupMode != null;

        // MUP creation is quite fast, do it silently in a console window
        public bool NeedsUI => false;

        // Mode is finished, close installer
        public bool AfterExecutionNeedsClosing => true;

        public string LogOnStartMessage => "CreateMup mode has been started.";

        public string LogOnSuccessMessage => "CreateMup mode has been successfully completed.";

        public string LogOnFailureMessage => "CreateMup mode failed.";

        /// <summary>
        /// Recomputed on every access, so cleanup and creation always resolve the same location
        /// through the locator.
        /// </summary>
        private string TempMupDirectory => Path.Combine(_temporaryDirectoryLocator.LocateTempDirectory().FullName, "MUP");

        public async Task<WinExitCodes> ExecuteModeAsync()
        {
            try
            {
                var mupDestination = _argsParserService.ParsedSwitches.CreateMupMode ?? throw new InvalidOperationException("MUP package directory is NULL.");

                // Clears out anything left from an earlier run so the zip contains only this run's
                // files.
                CleanTempFolder();
                var directoryInfo = Directory.CreateDirectory(TempMupDirectory);

                // Copiers run one after another, and the first failure returns ERROR. The
                // finally block still removes the temporary folder.
                foreach (var copier in _copiers)
                {
                    var result = await copier.CopyAsync(directoryInfo.FullName).ConfigureAwait(false);
                    if (result == false)
                    {
                        return WinExitCodes.ERROR;
                    }
                }

                // mupDestination is a file path, so its parent directory is what must exist. A
                // bare root path gives null here, and CreateDirectory then throws.
                var targetPackageDir = Path.GetDirectoryName(Path.GetFullPath(mupDestination));
                if (Directory.Exists(targetPackageDir) == false)
                {
                    Directory.CreateDirectory(targetPackageDir);
                }

                CreateZipPackage(directoryInfo.FullName, mupDestination);

                return WinExitCodes.SUCCESS;
            }
            catch (Exception e)
            {
                Logger.Exception(e, "Something went wrong while creating mup package.");
            }
            finally
            {
                CleanTempFolder();
            }

            return WinExitCodes.ERROR;
        }

        /// <summary>
        /// An existing file is deleted first because CreateFromDirectory throws if the target file
        /// already exists.
        /// </summary>
        private static void CreateZipPackage(string sourceDir, string targetZipPath)
        {
            if (File.Exists(targetZipPath))
            {
                File.Delete(targetZipPath);
            }

            ZipFile.CreateFromDirectory(sourceDir, targetZipPath);
        }

        private void CleanTempFolder()
        {
            var dir = TempMupDirectory;
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
