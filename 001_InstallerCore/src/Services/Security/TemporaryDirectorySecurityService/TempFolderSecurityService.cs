using System;
using System.Collections.Generic;
using System.IO;
using Installer.Core.Services.Locators.TemporaryDirectoryLocator;

namespace Installer.Core.Services.Security.TemporaryDirectorySecurityService
{
    /// <summary>
    /// Keeps every file of the temporary folder open for reading while others may only read it, so
    /// nothing can change, replace or delete the prepared files before they are used. Starting
    /// again also takes the files added since; stopping closes them all so the folder can be
    /// deleted.
    /// </summary>
    public class TempFolderSecurityService : ITempFolderSecurityService
    {
        private readonly ITemporaryDirectoryLocator _temporaryDirectoryLocator;
        private readonly Dictionary<string, FileStream> _securedFiles = new Dictionary<string, FileStream>(StringComparer.OrdinalIgnoreCase);

        public TempFolderSecurityService(ITemporaryDirectoryLocator temporaryDirectoryLocator)
        {
            _temporaryDirectoryLocator = temporaryDirectoryLocator ?? throw new ArgumentNullException(nameof(temporaryDirectoryLocator));
        }

        public void StartFolderSecuring()
        {
            lock (_securedFiles)
            {
                var tempDirectory = _temporaryDirectoryLocator.LocateTempDirectory();
                if (!tempDirectory.Exists)
                {
                    return;
                }

                foreach (var file in tempDirectory.EnumerateFiles("*", SearchOption.AllDirectories))
                {
                    if (!_securedFiles.ContainsKey(file.FullName))
                    {
                        _securedFiles.Add(file.FullName, file.Open(FileMode.Open, FileAccess.Read, FileShare.Read));
                    }
                }
            }
        }

        public void StopFolderSecuring()
        {
            lock (_securedFiles)
            {
                foreach (var stream in _securedFiles.Values)
                {
                    stream.Dispose();
                }

                _securedFiles.Clear();
            }
        }
    }
}
