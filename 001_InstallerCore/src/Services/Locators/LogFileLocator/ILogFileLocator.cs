using System.Collections.Generic;

namespace Installer.Core.Services.Locators.LogFileLocator
{
    /// <summary>
    /// Locator class used to locate log files in order to send logs with email
    /// </summary>
    public interface ILogFileLocator
    {
        /// <summary>
        /// Default log file directory location
        /// It is a Directory where logs are located by default in customer's OS
        /// </summary>
        public string DefaultLogFileDirectory { get; }

        /// <summary>
        /// Default log file path (with the log file name, i.e. c:/dir1/dir2/default.log" instead of c:/dir1/dir2"
        /// </summary>
        public string DefaultLogFilePath { get; }

        /// <summary>
        ///     Collection of log file paths to be included in mail
        /// </summary>
        public IEnumerable<string> LogFilePaths { get; }

        /// <summary>
        ///     Full log file path indicating file path of the log file that
        ///     may contain additional log information pul
        /// </summary>
        public string AdditionalLogFilePath { get; }
    }
}
