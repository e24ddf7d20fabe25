using System.IO;

namespace Installer.Core.Services.Locators.TemporaryDirectoryLocator
{
    /// <summary>
    /// The installer's own folder under the user's temporary folder; it may not exist yet.
    /// </summary>
    public class TemporaryDirectoryLocator : ITemporaryDirectoryLocator
    {
        private const string InstallerTempSubDirectory = "Installer";

        public DirectoryInfo LocateTempDirectory() => new DirectoryInfo(Path.Combine(Path.GetTempPath(), InstallerTempSubDirectory));
    }
}
