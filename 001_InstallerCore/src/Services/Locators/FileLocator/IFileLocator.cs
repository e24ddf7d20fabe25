using System.Collections.Generic;

namespace Installer.Core.Services.Locators.FileLocator {
    /// <summary>
    /// Locates file(s) that match pattern(s)
    /// </summary>
    public interface IFileLocator {
        /// <summary>
        /// Iterates Directory structure to collect files matching search pattern and file type
        /// </summary>
        /// <param name="rootDirectory">The head directory at which the search should start</param>
        /// <param name="filesSearchPattern">Search mask (for instance: *.* or *.exe instead of name)</param>
        /// <param name="depth">Depth - can be 0, definite (depth to search, or unlimited (-1) </param>
        /// <returns></returns>
        public ICollection<string> GetFiles(string rootDirectory, string filesSearchPattern, int depth);
    }
}
