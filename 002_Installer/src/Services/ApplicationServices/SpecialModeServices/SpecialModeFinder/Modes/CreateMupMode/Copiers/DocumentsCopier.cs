/*
 * Copies every top-level .txt file from the directory given by the installer locator into the
 * destination, replacing files of the same name. The work runs on a thread-pool task. The result
 * is true once all files are copied, including when there are none. A null installer directory or
 * any exception ends in an error log and false, so the caller can stop on the first failed copier.
 */
using Installer.Core.Services.Locators.InstallerLocator;
using Installer.Core.Utilities.Logging;
using System;
using System.IO;
using System.Threading.Tasks;

namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.CreateMupMode.Copiers
{
    /// <summary>
    /// Copies documents in folder with installer.
    /// Technically reads all txt files from installer and copies them into the temp folder where documents are created for the MUP creation.
    /// </summary>
    public class DocumentsCopier : ICopier
    {
        private readonly IInstallerLocator _installerLocator;

        public DocumentsCopier(IInstallerLocator installerLocator)
        {
            _installerLocator = installerLocator;
        }

        public Task<bool> CopyAsync(string destinationDirectory)
        {
            return Task.Run(() =>
            {
                try
                {
                    Logger.Message($"Copying documents...");

                    var installerDir = _installerLocator.LocateInstallerDirectory();

                    if (installerDir != null)
                    {
                        // Only the top directory is searched, so .txt files in subfolders are not
                        // copied.
                        var files = installerDir.GetFiles("*.txt", SearchOption.TopDirectoryOnly);

                        if (files.Length == 0)
                        {
                            Logger.Message($"No documents to copy.");
                        }

                        foreach (var file in files)
                        {
                            var destinationPath = Path.Combine(destinationDirectory, file.Name);

                            Logger.Message($"Copying \"{file.FullName}\".");
                            // The overwrite flag lets a file already at the destination be
                            // replaced instead of throwing.
                            file.CopyTo(destinationPath, true);
                        }

                        Logger.Message($"Copying documents has been completed.");

                        return true;
                    }
                }
                catch (Exception e)
                {
                    Logger.Exception(e, $"Something went wrong while copying documents to temporary directory in CreateMup mode.");
                }

                Logger.Error($"Copying documents failed.");

                return false;
            });
        }
    }
}
