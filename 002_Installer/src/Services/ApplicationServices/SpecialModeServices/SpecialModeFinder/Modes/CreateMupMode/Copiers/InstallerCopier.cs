/*
 * Copies the running installer's executable into a given directory on a thread-pool task, keeping
 * its file name and overwriting any existing copy. The task yields true after a successful copy.
 * It yields false when the source path or file is missing, or when an exception is caught and
 * logged.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Installer.Core.Services.Locators.InstallerLocator;
using Installer.Core.Utilities.Logging;

namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.CreateMupMode.Copiers
{
    public class InstallerCopier : ICopier
    {
        private readonly IInstallerLocator _installerLocator;

        public InstallerCopier(IInstallerLocator installerLocator)
        {
            _installerLocator = installerLocator;
        }

        public Task<bool> CopyAsync(string destinationDirectory)
        {
            return Task.Run(() =>
            {
	            try
	            {
		            Logger.Message("Copying installer...");

		            string sourceExePath = _installerLocator.GetInstallerExeLocationWithFileName();
		            string? installerFileName = Path.GetFileName(sourceExePath);

		            // The File.Exists test stops a missing source from reaching File.Copy. For
		            // example, source C:\pkg\setup.exe with destination D:\tmp is copied to
		            // D:\tmp\setup.exe.
		            if (sourceExePath != null && installerFileName != null && File.Exists(sourceExePath))
		            {
						string copiedInstallerPath = Path.Combine(destinationDirectory, installerFileName);
			            Logger.Message($"Copying \"{sourceExePath}\".");
						File.Copy(sourceExePath, copiedInstallerPath, true);

						Logger.Message("Copying installer has been completed.");
						return true;
		            }
	            }
	            catch (Exception ex)
	            {
		            Logger.Exception(ex, "Something went wrong while coping installer to temporary directory in CreateMup mode.");
	            }

	            Logger.Message("Copying installer failed.");
	            return false;
            });
        }
    }
}
