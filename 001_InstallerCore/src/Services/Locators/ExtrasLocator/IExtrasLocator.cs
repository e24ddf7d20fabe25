using System.IO;

namespace Installer.Core.Services.Locators.ExtrasLocator
{
    /// <summary>
    ///     Locates Driver Store directory - so that intel inf files can be located
    /// </summary>
    public interface IExtrasLocator
    {
        /// <summary>
        ///     Method locates extras directory depending on short path value in order to include all appxes in case if installer path is too long
        /// </summary>
        public DirectoryInfo LocateExtrasDirectory();

        /// <summary>
        /// Resolves a component file name inside the extras directory, which may be located through
        /// a short path.
        /// </summary>
        public string GetComponentPath(string fileName);
    }
}
