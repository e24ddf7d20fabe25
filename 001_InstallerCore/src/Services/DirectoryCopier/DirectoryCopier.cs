/*
 * Recursively copies a directory tree. It creates the target, copies each subdirectory depth
 * first, then copies the files at the current level. Any exception is logged and reported as
 * false; a failed nested copy stops the rest of the walk, and whatever was already copied stays in
 * place.
 */
using System;
using System.IO;
using Installer.Core.Utilities.Logging;

namespace Installer.Core.Services.DirectoryCopier
{
    /// <summary>
    /// Provides method to copy directory.
    /// </summary>
    public class DirectoryCopier : IDirectoryCopier
    {
        /// <summary>
        /// Copy directory to target destination.
        /// </summary>
        public bool Copy(DirectoryInfo source, DirectoryInfo target, bool canBeOverwrite)
        {
            try
            {
                if (source is null)
                {
                    throw new ArgumentNullException(nameof(source));
                }

                if (target is null)
                {
                    throw new ArgumentNullException(nameof(target));
                }

                // DirectoryInfo.Create does nothing when the directory already exists, so copying
                // into an existing target is allowed.
                target.Create();

                foreach (DirectoryInfo directory in source.GetDirectories())
                {
                    DirectoryInfo nextDestinationSubdirectory = target.CreateSubdirectory(directory.Name);

                    // A nested failure has already been logged by the inner call, so it is only
                    // passed upward here, which skips the remaining siblings and this level's
                    // files.
                    if (!Copy(directory, nextDestinationSubdirectory, canBeOverwrite))
                    {
                        return false;
                    }
                }

                foreach (FileInfo file in source.GetFiles())
                {
                    // When canBeOverwrite is false, an existing file of the same name makes CopyTo
                    // throw IOException, which ends the copy with false.
                    file.CopyTo(Path.Combine(target.FullName, file.Name), canBeOverwrite);
                }

                return true;
            }
            catch (Exception exception)
            {
                Logger.Exception(exception, "Something went wrong while coping directory.");
            }

            return false;
        }
    }
}
