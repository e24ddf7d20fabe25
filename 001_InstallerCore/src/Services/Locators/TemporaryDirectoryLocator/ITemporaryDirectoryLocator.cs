using System.IO;

namespace Installer.Core.Services.Locators.TemporaryDirectoryLocator
{
    /// <summary>
    ///     Locates Driver Store directory - so that intel inf files can be located
    /// </summary>
    public interface ITemporaryDirectoryLocator
    {
        /// <summary>
        ///     Method locates temp directory and validates that it contains valid inf files
        /// </summary>
        public DirectoryInfo LocateTempDirectory();
    }
}
