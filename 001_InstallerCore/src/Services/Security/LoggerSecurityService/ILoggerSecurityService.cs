/*
 * Handles logger file paths in bulk; both calls take a flag that decides whether old log files are
 * deleted.
 */
using System.Collections.Generic;

namespace Installer.Core.Services.Security.LoggerSecurityService
{
    public interface ILoggerSecurityService
    {
        void SecureFiles(IEnumerable<string> loggerFilePathsToSecure, bool deleteOldLogFiles);

        void RemoveRedirecting(IEnumerable<string> paths, bool deleteOldLogFiles);
    }
}
