/*
 * Copies the file found by the mup file locator into a given directory on a thread-pool task,
 * keeping its file name and overwriting any existing file there. It yields true after the copy. It
 * yields false when the locator returns null or when an exception is caught and logged.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Installer.Core.Services.Locators.MupFileLocator;
using Installer.Core.Utilities.Logging;

namespace Installer.Services.ApplicationServices.SpecialModeServices.SpecialModeFinder.Modes.CreateMupMode.Copiers
{
    public class MupFileCopier : ICopier
    {
        private readonly IMupFileLocator _mupFileLocator;

        public MupFileCopier(IMupFileLocator mupFileLocator)
        {
            _mupFileLocator = mupFileLocator;
        }

        public Task<bool> CopyAsync(string destinationDirectory)
        {
            return Task.Run(() =>
            {
	            try
	            {
		            Logger.Message("Copying mup file...");

		            string? mupFilePath = _mupFileLocator.Locate();

		            // If the located path has no file behind it, File.Copy throws
		            // FileNotFoundException, and the catch turns that into the false result.
		            if (mupFilePath != null)
		            {
			            string destinationFilePath = Path.Combine(destinationDirectory, Path.GetFileName(mupFilePath));
						
			            Logger.Message($"Copying \"{mupFilePath}\".");
			            File.Copy(mupFilePath, destinationFilePath, true);

			            Logger.Message("Copying mup file has been completed.");
			            return true;
		            }
	            }
	            catch (Exception ex)
	            {
		            Logger.Exception(ex, "Something went wrong while copying mup file to temporary directory in CreateMup mode.");
	            }

	            Logger.Message("Copying mup file failed.");
	            return false;
            });
        }
        
    }
}
