using System.IO;

namespace Installer.Core.Services.DirectoryCopier {
    /// <summary>
    ///     Copies directory (and subdirectories) to another location - copying files and folders using recursion
    /// </summary>
    public interface IDirectoryCopier
    {
        /// <summary>
        ///     Copies directory and its subdirectory recursively to target directory
        /// </summary>
        /// <param name="source">Directory to be copied</param>
        /// <param name="target">Directory to be targeted</param>
        /// <param name="canBeOverwrite">Indication whether files are allowed to overwritten</param>
        public bool Copy(DirectoryInfo source, DirectoryInfo target, bool canBeOverwrite);
    }
}
