using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Installer.Core.Services.Security.FileSystemAccessSecurityServices;

namespace Installer.Core.Services.Security.LoggerSecurityService
{
    /// <summary>
    /// Log files are written with administrator rights, so a link planted at a log path would send
    /// the log, and the access rules set on it, to another file.
    /// </summary>
    public class LoggerSecurityService : ILoggerSecurityService
    {
        private readonly IFileAccessSecurityService _fileAccessSecurityService;

        public LoggerSecurityService(IFileAccessSecurityService fileAccessSecurityService)
        {
            _fileAccessSecurityService = fileAccessSecurityService ?? throw new ArgumentNullException(nameof(fileAccessSecurityService));
        }

        /// <summary>
        /// Creates each file and its folder, then leaves it writable by administrators only.
        /// </summary>
        public void SecureFiles(IEnumerable<string> loggerFilePathsToSecure, bool deleteOldLogFiles)
        {
            var paths = loggerFilePathsToSecure?.ToList() ?? throw new ArgumentNullException(nameof(loggerFilePathsToSecure));
            RemoveRedirecting(paths, deleteOldLogFiles);

            foreach (var path in paths)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                File.AppendAllText(path, string.Empty);
                _fileAccessSecurityService.SetSafeRuleForFile(path);
            }
        }

        /// <summary>
        /// Deletes every link found at the paths; with the flag, plain files there go too.
        /// </summary>
        public void RemoveRedirecting(IEnumerable<string> paths, bool deleteOldLogFiles)
        {
            foreach (var file in (paths ?? throw new ArgumentNullException(nameof(paths))).Select(path => new FileInfo(path)))
            {
                if (file.Exists && (deleteOldLogFiles || file.LinkTarget != null))
                {
                    file.Delete();
                }
            }
        }
    }
}
