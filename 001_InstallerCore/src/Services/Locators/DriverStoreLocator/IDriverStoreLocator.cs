using System.IO;

namespace Installer.Core.Services.Locators.DriverStoreLocator
{
    /// <summary>
    ///     Locates Driver Store directory - so that intel inf files can be located
    /// </summary>
    public interface IDriverStoreLocator
    {
        /// <summary>
        ///     Method locates driver store directory and validates that it contains valid inf files
        /// </summary>
        public DirectoryInfo LocateDriverStoreDirectory();
    }
}
